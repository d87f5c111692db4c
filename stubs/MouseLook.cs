// Stand-in for Unity's Standard Assets MouseLook: turns its transform by the mouse while it is enabled.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public float sensitivity = 1;

	void Update ()
	{
		transform.eulerAngles += new Vector3 (-Input.GetAxis ("Mouse Y"), Input.GetAxis ("Mouse X"), 0) * sensitivity;
	}
}
