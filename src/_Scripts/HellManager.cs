/*
 * Builds a random level at start and runs the game's cycle of calm and hell phases. One hellTimer
 * counts down in both phases: when it runs out in calm, GoHell raises the wave and scales
 * difficulty; when it runs out in hell, EndHell picks a new calm delay. Each change is forwarded
 * to every registered BlockShooter. Music is lined up on the audio DSP clock through musicalTime,
 * which moves by the same delays so the hell track is scheduled for when the phase flips.
 */
using UnityEngine;
using System.Collections.Generic;

public class HellManager : MonoBehaviour
{
	public bool gameOver = false;
	public AudioClip[] HellLoop;
	public AudioClip[] PeacefulLoop;
	public AudioSource musicPlayerPeaceful;
	public AudioSource musicPlayerHell;
	public AudioSource musicPlayerLoop;
	private double musicalTime = 0d;


	/// <summary>
	/// Static, so one value is shared by all instances and is not reset by a scene reload; Start
	/// does not set it.
	/// </summary>
	private static bool hell;

	public static bool Hell
	{
		get{ return HellManager.hell;}
	}

	public List<BlockShooter> blockShooters;
	public GameObject tile;
	public GameObject pulverisator;
	public GameObject wallPulverisator;
	public GameObject shooter;
	public GameObject medkit;
	public GameObject ammo;
	public float hellMinDelay = 5;
	public float hellMaxDelay = 20;
	public float hellDelayEvolution = 0.8f;

	public int hellWave = 1;
	public float timerMin = 10;
	public float timerMax = 50;

	public float timerEvolution = 0.8f;
	public float shootingVelocity = 20;
	public float shootingVelocityEvolution = 1.4f;
	public Material hellMaterial;
	public Material hellGroundMaterial;

	private double hellTimer;
	private bool hellLoadingDone;
	private float hellColorOffset = 0;
	private int iterationCount = 300;

	void Start ()
	{
		hellMaterial.color = new Color(0f, 0f, 0f);
		
		musicPlayerPeaceful.clip = PeacefulLoop[0];
		// The int overload gives 5..9, doubled to an even 10..18 seconds of calm.
		hellTimer = Mathf.Round (UnityEngine.Random.Range (5, 10)) * 2;
		musicPlayerHell.clip = HellLoop[0];
		
		// PlayScheduled works on the DSP clock, so playback is set 2 seconds ahead of the current
		// dspTime.
		musicalTime = AudioSettings.dspTime + 2;
		
		musicPlayerPeaceful.PlayScheduled (musicalTime);
		
		musicPlayerLoop.clip = PeacefulLoop[1];
		// The loop track is queued to begin right as the first peaceful clip ends.
		musicPlayerLoop.PlayScheduled (musicalTime + PeacefulLoop [0].length);
		musicPlayerHell.PlayScheduled (hellTimer + musicalTime);
		musicalTime += hellTimer;
		hellTimer ++;
		
		for (int i = 0; i < 400; i++) {
			Vector3 scale = transform.localScale;
			// The x and z ranges come from this object's scale.x and scale.y as the floor extents.
			Vector3 pos = new Vector3 (Random.Range (-scale.x / 2, scale.x / 2),
			                           Random.Range (0, 20),
			                           Random.Range (-scale.y / 2, scale.y / 2));		
			GameObject curObj = (GameObject)Instantiate (tile, pos, Quaternion.identity); 
			float size=Random.Range(2, 20);
			curObj.transform.localScale = new Vector3 (size, size * Random.Range(1,10), size);
			curObj.transform.eulerAngles = Vector3.Scale (Random.insideUnitSphere, new Vector3 (Random.Range (0.1f, 0.2f), 1, Random.Range (0.1f, 0.2f))) * 360;
		}
		
		for (int i = 0; i < 120; i++) {
			Vector3 scale = transform.localScale;
			Vector3 pos = new Vector3 (Random.Range (-scale.x / 2, scale.x / 2),
			                           Random.Range (0, 20),
			                           Random.Range (-scale.y / 2, scale.y / 2));		
			GameObject curObj = (GameObject)Instantiate (tile, pos, Quaternion.identity); 
			float size=Random.Range(10, 40);
			curObj.transform.localScale = new Vector3 (size, size * Random.Range(1,3), size);
			curObj.transform.eulerAngles = Vector3.Scale (Random.insideUnitSphere, new Vector3 (Random.Range (0.1f, 0.2f), 1, Random.Range (0.1f, 0.2f))) * 360;
		}
		
		for (int i = 0; i < 50; i++) {
			Vector3 pos;
			int j = 0;
			do {
				Vector3 scale = transform.localScale;
				pos = new Vector3 (Random.Range (-scale.x / 2, scale.x / 2), 
				                   7, 
				                   Random.Range (-scale.y / 2, scale.y / 2));
				j++;
			} while(Physics.CheckSphere(pos, 2f) && j < 10);
			GameObject curObj = (GameObject)Instantiate (shooter, pos, Quaternion.identity);
			BlockShooter bs = curObj.GetComponent<BlockShooter> ();
			blockShooters.Add (bs);
			curObj.SetActive (true);
		}

		for (int i = 0; i < 10; i++) {
			Vector3 pos;
			do {
				Vector3 scale = transform.localScale;
				pos = new Vector3 (Random.Range (-scale.x / 2, scale.x / 2), 
				                   2, 
				                   Random.Range (-scale.y / 2, scale.y / 2));
			} while(Physics.CheckSphere(pos, 1f));
			Instantiate (medkit, pos, Quaternion.identity);
		}
		
		for (int i = 0; i < 7; i++) {
			Vector3 pos;
			do {
				Vector3 scale = transform.localScale;
				pos = new Vector3 (Random.Range (-scale.x / 2, scale.x / 2), 
				                   2, 
				                   Random.Range (-scale.y / 2, scale.y / 2));
			} while(Physics.CheckSphere(pos, 1f));
			Instantiate (ammo, pos, Quaternion.identity);
		}
		
		for (int i = 0; i < 100; i++) {
			Vector3 pos;
			do {
				Vector3 scale = transform.localScale;
				pos = new Vector3 (Random.Range (-scale.x / 2, scale.x / 2), 
				                   Random.Range(0, 10), 
				                   Random.Range (-scale.y / 2, scale.y / 2));
			} while(Physics.CheckSphere(pos, 1f));
			GameObject curObj = (GameObject)Instantiate (pulverisator, pos, Quaternion.identity);
			curObj.SetActive (true);
	
		}

		for (int i = 0; i < 2; i++) {
			Vector3 pos = Vector3.zero;
			GameObject curObj = (GameObject)Instantiate (wallPulverisator, pos, Quaternion.identity);
			curObj.SetActive (true);
			
		}
	}
	
	void Update ()
	{
		if(gameOver){
			musicPlayerHell.volume -= Time.deltaTime / 5;
			musicPlayerPeaceful.volume -= Time.deltaTime / 5;
			musicPlayerLoop.volume -= Time.deltaTime / 5;
		}
		if (HellManager.hell) {
			hellTimer -= Time.deltaTime;
			hellColorOffset += Time.deltaTime;
			// Red ramps from 0 to 0.8 over the first second of hell, back to 0 over the second,
			// then stays.
			if (hellColorOffset < 1) {
				hellMaterial.color = new Color (hellColorOffset * 0.8f, 0, 0);	
			} else {
				if(hellColorOffset > 1 && hellColorOffset < 2){
					hellMaterial.color = new Color (0.8f * (1 - (hellColorOffset-1)), 0, 0);
				}
			}
			if (hellTimer < 0) {
				EndHell ();
			}
		} else {
			hellTimer -= Time.deltaTime;
			if (hellTimer < 0) {
				GoHell ();
			}
			// Two seconds before hell, HellLoop[hellWave] is scheduled at musicalTime;
			// hellLoadingDone stops rescheduling every frame and EndHell clears it.
			if (hellTimer < 2 && !hellLoadingDone) {
				hellLoadingDone = true;
				
				musicPlayerHell.clip = HellLoop [hellWave];
				musicPlayerHell.PlayScheduled (musicalTime);
				print ("Mtime::" + musicalTime);
				print ("DSPtime::" + AudioSettings.dspTime);
			}
		}
	}

	public void GameOver(){
		gameOver = true;
	}

	private void EndHell ()
	{
		hellLoadingDone = false;
		hellMaterial.color = new Color(0f, 0f, 0f);
		hellGroundMaterial.color = new Color(0f, 0f, 0f);
		Debug.LogWarning ("Stop !");
		// Rounded and doubled, so a 5..20 range gives calm phases of 10..40 seconds.
		hellTimer = Mathf.Round (Random.Range (hellMinDelay, hellMaxDelay)) * 2;
		// GoHell sets hell to last 10 seconds, so musicalTime moves by that plus the next calm
		// delay.
		musicalTime += hellTimer + 10;
		HellManager.hell = false;
		foreach (BlockShooter blockShooter in blockShooters) {
			blockShooter.EndHell ();
		}
	}

	private void GoHell ()
	{
		hellColorOffset = 0;
		Debug.LogWarning ("HEEEEEEEEEEEEELL");
		hellWave++;
		// Each wave multiplies the shooter timer range and calm delays by 0.8 and bullet speed by
		// 1.4: 20 becomes 28 on wave 2.
		timerMax *= timerEvolution;
		timerMin *= timerEvolution;
		hellMinDelay *= hellDelayEvolution;
		hellMaxDelay *= hellDelayEvolution;
		shootingVelocity *= shootingVelocityEvolution;
		hellTimer = 10;
		HellManager.hell = true;
		hellMaterial.color = new Color(0f, 0f, 0f);
		hellGroundMaterial.color = new Color(0f, 0f, 0f);
		foreach (BlockShooter blockShooter in blockShooters) {
			
			blockShooter.GoHell ();
			
		}
	}

	public void DestroyedBullet (Vector3 location)
	{
		// Each shooter broadcasts Explode to its own bullets.
		foreach (BlockShooter blockShooter in blockShooters) {
			blockShooter.DestroyedBullet (location);
		}
	}
}
