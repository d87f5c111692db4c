/*
 * Homing projectile pushed toward the camera every frame that shrinks and dims over a six-second
 * life, then destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public Vector3 speed;
	public HellManager hellMan;
	public GameObject explosion;
	private Vector3 scale;


	void Start ()
	{
		rigidbody.AddForce (speed * 15);
		scale = transform.localScale;
	}

	float timer = 6;

	void Update ()
	{
		if (hellMan.gameOver)
			audio.volume -= Time.deltaTime / 6;
		timer -= Time.deltaTime;
		// Square-root fade: with 1.5 s left the factor is sqrt(0.25) = 0.5.
		transform.localScale = Mathf.Pow (timer / 6f, 0.5f) * scale;
		light.range = timer / 6 * timer/6 * 40;
		if (timer < 0)
			Destroy (gameObject);

		rigidbody.AddForce ((Camera.main.transform.position - transform.position).normalized * hellMan.shootingVelocity * 0.5f);
	}

	public void Explode (Vector3 location)
	{
		rigidbody.AddExplosionForce (50, location, 30);
		print ("bang");
	}
}
