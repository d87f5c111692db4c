using UnityEngine;

public class IntroScript : MonoBehaviour {

	public Texture2D intro;
	public Texture2D loading;
	public PersistentJukebox persistentJukebox;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.anyKeyDown){
			intro = loading;
			Application.LoadLevel("main");
			// The jukebox survives the load and fades out over about one second.
			persistentJukebox.fadeOut = true;
		}
	}

	void OnGUI(){
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), intro);

	}
}
