using UnityEngine;

public class LinkScript : MonoBehaviour {

	public GameObject avatar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the avatar horizontally at a fixed height of 20.
		transform.position = new Vector3(avatar.transform.position.x, 20, avatar.transform.position.z);
	
	}
}
