using UnityEngine;

public class PersistentJukebox : MonoBehaviour {

	public bool fadeOut = false;
	public bool fadeIn = true;

	// Use this for initialization
	void Start () {
		// Kept across scene loads; it destroys itself once the fade-out brings the volume to 0.
		// The fade-in at 0.5 per second takes 2 s.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeOut){
			audio.volume -= Time.deltaTime;
		}
		if(fadeIn){
			audio.volume += Time.deltaTime * 0.5f;
		}
		if(audio.volume >= 1){
			fadeIn = false;
		}
		if(audio.volume <= 0){
			Destroy(gameObject);
		}
	}
}
