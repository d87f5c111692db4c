/*
 * Turret that, while the hell phase is on, counts down a random timer and launches a glowing,
 * sound-emitting physics bullet toward the main camera. HellManager switches it with GoHell and
 * EndHell and supplies the timer range and bullet speed. Each bullet is parented to the shooter,
 * which lets DestroyedBullet broadcast Explode to all of its children.
 */
using UnityEngine;

public class BlockShooter : MonoBehaviour
{
	[HideInInspector]
	public bool hell = false;
	private float timer = 0;
	public Mesh[] bulletShapes;
	public string[] bulletColliders;
	public Material bulletMat;
	public HellManager hellMan;
	public AudioClip bulletSound;

	void Start ()
	{
		timer = hellMan.timerMax;
		Collider[] col = Physics.OverlapSphere (transform.position, 1);
		for (int i=0; i<col.Length; i++) {
			if (col [i].gameObject.name == "Tile" || col [i].gameObject.name == "Tile(Clone)" || col [i].gameObject.name == "Lol") {
				Destroy (col [i].gameObject);
			}
		}
	}
	
	void Update ()
	{
		if (hell)
			timer -= Time.deltaTime;
		if (timer < 0) {
			float dist = Vector3.Distance(transform.position, Camera.mainCamera.transform.position);
			// Shots are skipped when the camera is closer than 5 or beyond 200 units, but the
			// timer is still reset.
			if(dist > 5 && dist < 200)
				Shoot ();
			timer = NewTimer ();
		}
	}

	private void Shoot ()
	{
		GameObject curBullet = new GameObject ("spawnedBullet");
		curBullet.transform.position = transform.position;
		MeshFilter meshFilter = curBullet.AddComponent<MeshFilter> ();
		curBullet.AddComponent<MeshRenderer> ();
		curBullet.AddComponent<Rigidbody> ();

		curBullet.renderer.material = bulletMat;

		int indexMesh = Random.Range (0, bulletShapes.Length); 
		meshFilter.mesh = bulletShapes [indexMesh];
		// The collider type is chosen by name from the entry with the same index as the mesh, e.g.
		// "Sphere" adds a SphereCollider.
		curBullet.AddComponent (bulletColliders [indexMesh] + "Collider");
		Bullet bScript = curBullet.AddComponent<Bullet> ();
		bScript.speed = (Camera.main.transform.position - transform.position).normalized * hellMan.shootingVelocity;

		Light light = curBullet.AddComponent<Light> ();
		light.type = LightType.Point;
		light.range = 40;
		light.intensity = 1.2f;

		curBullet.transform.localScale = Random.Range (0.5f, 3f) * Vector3.one;


		bScript.hellMan = hellMan;
		curBullet.transform.parent = gameObject.transform;

		curBullet.GetComponent<SphereCollider> ().radius *= 1.2f;
		curBullet.AddComponent<AudioSource>();
		curBullet.audio.clip = bulletSound;
		curBullet.audio.loop = true;
		curBullet.audio.pitch = Random.Range(0.5f, 1f);
		curBullet.audio.volume = 0.9f;
		curBullet.audio.Play();
	}

	public void EndHell ()
	{
		hell = false;
	}

	public void GoHell ()
	{
		hell = true;
		// Subtracting timerMin puts the first shot 0 to (timerMax - timerMin) seconds after hell
		// begins, e.g. 0..40 with 10 and 50.
		timer = NewTimer () - hellMan.timerMin;
	}

	float NewTimer ()
	{

		return Random.Range (hellMan.timerMin, hellMan.timerMax);
	}

	public void DestroyedBullet (Vector3 location)
	{
		BroadcastMessage ("Explode", location);
	}
}
