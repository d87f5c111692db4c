/*
 * Drives the player body: each frame it reads mouse and keys to fire at spawned bullets, crouch
 * and jump, while FixedUpdate pushes the rigidbody along its facing under a speed cap. A Bullet
 * collision knocks the body off balance through the Unstable property, which loosens the rotation
 * constraint and disables mouseLook. FixedUpdate then counts down the stun and calls TryToStandUp
 * each step until the body is upright again. Health, ammo and stature feed the OnGUI bars, pickups
 * call TakeMedikit and TakeAmmoBox, and health below zero hands off to GameOverScript and
 * HellManager.
 */
using UnityEngine;

public class Avatar : MonoBehaviour
{

	public int ammo = 5;
	public int health = 100;
	private bool crouched = false;
	private float flashTimer = 0.0f;
	private float flashTime = 0.05f;
	private float avatarSpeed = 500;
	private bool isFlashing = false;
	private float avatarDrag;
	public HellManager hellMan;
	public GameObject explosion;

	//Hit
	private bool unstable = false;
	/// <summary>
	/// Movement force is added only while speed is below this value, and footstep volume scales
	/// against it: at 5 units per second the volume is 0.02.
	/// </summary>
	private float maxVelocity = 5; 
	private float okSpeed = 10;
	private float stunTime = 0.5f;
	private float stunTimer = 0.5f;
	private float balanceTime = 1f;
	private float smoothDOF, hardDOF;
	private float inclinaison = 0;
	/// <summary>
	/// Facing saved when instability starts; TryToStandUp rotates back toward it.
	/// </summary>
	private Vector3 beforeHit = Vector3.forward;
	private bool statureCheck = false;
	private float balance = 0f;
	/// <summary>
	/// Multiplies the health bar width; it is set once per stun and reset to 1 by TakeMedikit.
	/// </summary>
	private float stature = 1f;
	public MouseLook mouseLook;


	bool Unstable {
		get { 
			return unstable;
		}
	
		set {
			// The facing is captured only on the change from stable, so a second hit while already
			// unstable keeps the first pre-hit heading.
			if (!unstable)
				beforeHit = transform.forward;
			unstable = value;
			if (unstable) {
				// Freezing only Y rotation lets the body tip over on X and Z while stunned.
				rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
				mouseLook.enabled = false;
			} else {
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				mouseLook.enabled = true;
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		stepPlayer.clip = stepLoop [0];
		stepPlayer.Play ();
		rect = new Rect ((Screen.width - crosshair.width) / 2f, (Screen.height - crosshair.height) / 2f, crosshair.width, crosshair.height);
		Screen.showCursor = false;
		// Removes generated tile objects within radius 2 of the starting position.
		Collider[] col = Physics.OverlapSphere (transform.position, 2);
		for (int i=0; i<col.Length; i++) {
			if (col [i].gameObject.name == "Tile" || col [i].gameObject.name == "Tile(Clone)" || col [i].gameObject.name == "Lol") {
				Destroy (col [i].gameObject);
			}
		}
	}

	
	// Update is called once per frame
	void Update ()
	{
		stepPlayer.volume = (rigidbody.velocity.magnitude / maxVelocity) * 0.02f;
		if (Input.GetMouseButtonDown (0) && ammo > 0) {
			PlayRandomClip (ShootSound, 1f, 1.5f);
			ammo--;
			flashTimer = flashTime;
			isFlashing = true;

			Ray mouseray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2));
			// RaycastAll returns every collider within 50 units along the centre ray, so one shot
			// can destroy several bullets lined up.
			RaycastHit[] hits = Physics.RaycastAll (mouseray, 50);
			foreach (RaycastHit hit in hits) {
				if (hit.collider.gameObject.name == "spawnedBullet") {
					Instantiate (explosion, hit.point, Quaternion.identity);	
					hellMan.DestroyedBullet (hit.point);
					Destroy (hit.collider.gameObject);
				}
			}
		} 
		if (isFlashing) {
			flashTimer -= Time.deltaTime;	
			if (flashTimer < 0) {
				isFlashing = false;
			}
		}
		if (Input.GetKeyDown (KeyCode.LeftControl) || (Input.GetKeyDown (KeyCode.RightControl) && !crouched)) {
			crouched = true;
			transform.localScale = new Vector3 (1, 0.5f, 1);
		} 
		if (Input.GetKeyUp (KeyCode.LeftControl) || (Input.GetKeyUp (KeyCode.RightControl)) && crouched) {
			if (Physics.CheckSphere (transform.position + Vector3.up, 1.0f)) {	
				crouched = false;
				transform.localScale = new Vector3 (1, 1, 1);
				transform.position += Vector3.up * 0.5f;
			}
		}
		if (Input.GetKeyDown (KeyCode.Space)) {
			rigidbody.AddForce (transform.up * 400);
		}
	}

	private void FixedUpdate ()
	{
		rigidbody.AddForce (Vector3.down * 20);
		// With the default values (maxVelocity 5, okSpeed 10) the unstable branch can never pass
		// both tests, so no steering force is added while unstable.
		if (rigidbody.velocity.magnitude < maxVelocity && (!Unstable || (Unstable && rigidbody.velocity.magnitude > okSpeed))) {
			Vector3 addSpeed = avatarSpeed * (Input.GetAxis ("Vertical") * transform.forward + Input.GetAxis ("Horizontal") * transform.right);
			// Sum of absolute X and Z tilt in degrees; the next line divides the force by it
			// clamped to 1..15, so upright gives full force and a 30° tilt gives one fifteenth.
			inclinaison = SignedAngleAbs (transform.eulerAngles.x) + SignedAngleAbs (transform.eulerAngles.z);
			addSpeed *= 1 / Mathf.Clamp (inclinaison, 1, 15);
			rigidbody.AddForce (addSpeed.x, 0, addSpeed.z);
		}
		if (Input.GetAxis ("Vertical") == 0 && Input.GetAxis ("Horizontal") == 0 && !Unstable) {
			// High drag with no input and stable footing brakes the body quickly; any input or
			// instability drops it to 1.
			rigidbody.drag = 10;
		} else {
			rigidbody.drag = 1;
		}
		if (Unstable) {
			if (stunTimer < 0) {
				if (statureCheck == false) {
					// Computed once per stun from the tilt at the end of the stun: a 5° tilt gives
					// a stature of 0.2.
					stature = 1 / Mathf.Clamp(inclinaison, 1, 15);
					statureCheck = true;
				}
				TryToStandUp ();
			} else {
				balance = 0f;
				stunTimer -= Time.deltaTime;				
			}
		}
	}

	private void TryToStandUp ()
	{
	
		// Nous appliquons un couple anti-rotation, 
		// afin que le personnage ne bascule pas
		rigidbody.angularVelocity *= 0.9f;
		
		// Nous calculons l'orientation pour se remettre droit
		transform.rotation = Quaternion.Lerp (this.transform.rotation, Quaternion.LookRotation (beforeHit), 0.15f);

		// On vérifie pour finir que le personnage soit des nouveau bien sur ses pieds.
		if (balance > 1 || (SignedAngleAbs (transform.eulerAngles.x) + SignedAngleAbs (transform.eulerAngles.z) < 10)) {
			Unstable = false;
		} else {
			balance += Time.deltaTime / balanceTime;
		}
	}

	void OnCollisionEnter (Collision col)
	{
	
		Rigidbody curRb = col.gameObject.GetComponent<Rigidbody> ();
		if (col.gameObject.GetComponent<Bullet> ()) {
			statureCheck = false;
			Unstable = true;
			balance = 0f;
			// Bullet speed divided by 40 and clamped to 0.2..5 seconds: a speed of 20 gives 0.5 s.
			stunTime = Mathf.Clamp(col.gameObject.rigidbody.velocity.magnitude / 40, 0.2f, 5f);
			stunTimer = stunTime;
			rigidbody.AddForce (curRb.velocity * 4 * 2);

			// Speed times 10 times bullet scale, capped at 30 on the next line: speed 2 at scale 1
			// deals 20.
			int damage = Mathf.RoundToInt (curRb.velocity.magnitude * 10 * col.gameObject.transform.localScale.x);
			health -= Mathf.Min (damage, 30);
			Destroy (col.gameObject);
			PlayRandomClip (Hurt, 1f, 1f);
			if (health < 0) {
				GetComponent<GameOverScript> ().GameOver ();
				hellMan.GameOver();
			}
		}
	}

	float SignedAngle (float angle)
	{
		// Adding 720 keeps the value positive for Euler inputs before the modulo; the result falls
		// in -180..180, so 350 becomes -10.
		float persoangle = (angle + 720) % 360;
		if (persoangle > 180 )
			persoangle = persoangle - 360;
		return persoangle;
	}
	
	float SignedAngleAbs (float angle)
	{
		float persoangle = (angle + 720) % 360;
		if (persoangle > 180 )
			persoangle = persoangle - 360;
		return Mathf.Abs(persoangle);
	}

	Rect rect;
	public Texture2D crosshair;
	public Texture2D flashTexture;
	public Texture2D healthTexture;
	public Texture2D ammoTexture;

	void OnGUI ()
	{	
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		if (isFlashing) {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), flashTexture);	
		}
		GUI.DrawTexture (rect, crosshair);
		// The bar shrinks with both health and stature.
		GUI.DrawTexture (new Rect (16, Screen.height - 16, (Screen.width - 32) * stature * health * 0.01f, 4), healthTexture);
		for (int i = 0; i < ammo; i++)
			GUI.DrawTexture (new Rect (16 + i * 24, Screen.height - 48, 16, 16), ammoTexture);
		GUI.Label (new Rect (Screen.height - 8, 8, 256, 32), "WAVE :" + hellMan.hellWave);
	}

	public void TakeMedikit ()
	{
		health += 60;
		health = Mathf.Min (health, 100);
		stature = 1;
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		transform.position += Vector3.up * (1 - transform.position.y);
		PlayRandomClip (Medikit, 0.8f, 1.1f);
	}

	public void TakeAmmoBox ()
	{
		ammo += 5;
		PlayRandomClip (AmmoBox, 0.8f, 1.2f);
	}

	public AudioClip[] ShootSound;
	public AudioClip[] AmmoBox;
	public AudioClip[] Medikit;
	public AudioClip[] Hurt;
	public AudioSource stepPlayer;
	public AudioClip[] stepLoop;

	public void PlayRandomClip (AudioClip[] clips, float minPitch, float maxPitch)
	{
		// The int overload excludes the upper bound, so the index stays inside clips.
		int i = UnityEngine.Random.Range (0, clips.Length); 
		audio.pitch = UnityEngine.Random.Range (minPitch, maxPitch);
		audio.clip = clips [i]; 
		audio.Play ();
	}
}
