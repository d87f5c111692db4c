using UnityEngine;

public class AmmoBox : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter (Collider col)
	{
		// Only an object named exactly "Avatar" collects the box, and the box is removed once it
		// is used.
		if (col.gameObject.name == "Avatar") {
			col.gameObject.GetComponent<Avatar> ().TakeAmmoBox ();
			Destroy (gameObject);
		}
	}
}
