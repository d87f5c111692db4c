/*
 * Health pickup that hides its renderer while the avatar is at full health and is used up only
 * when the avatar touching it is below 100.
 */
using UnityEngine;

public class Medkit : MonoBehaviour
{

	public Avatar avatar;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (renderer.enabled && avatar.health >= 100)
			renderer.enabled = false;
		else if (!renderer.enabled && avatar.health < 100)
			renderer.enabled = true;
	
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.name == "Avatar") {
			if (col.gameObject.GetComponent<Avatar> ().health < 100) {
				col.gameObject.GetComponent<Avatar> ().TakeMedikit ();
				Destroy (gameObject);
			}
		}
	}
}
