/*
 * After GameOver is called, shows a full-screen image with the wave reached and reloads scene
 * "main" six seconds later.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour {

	public Font goFont;
	private bool gameOver = false;
	float timer = 6;
	private int score;

	public Texture2D gameOverTex;
	public HellManager hellMan;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Copied every frame, so it holds the last wave reached.
		score = hellMan.hellWave;

		if(gameOver){
			timer -= Time.deltaTime;
		}
		if(timer < 0){		
			Application.LoadLevel("main");
		}
	}

	void OnGUI(){
		if(gameOver){
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), gameOverTex);
			GUI.Label(new Rect(Screen.width/2, Screen.height * 0.6f,  512, 64), "You held until wave " + score);
		}
	}

	public void GameOver(){
		gameOver = true;
	}
}
