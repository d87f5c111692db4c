// The start: does the Unity player's part. It loads "intro", then reads lines of input, each one
// "FRAMES KEY... mx=X my=Y", runs that many frames with those keys held and that mouse movement,
// and prints what the screen shows after them: the time, the camera and what is under the crosshair, the GUI.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main ()
	{
		Levels.Register ();
		Engine.Load ("intro");
		for (string line; (line = Console.ReadLine ()) != null;) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 0 || !int.TryParse (words [0], out frames)) {
				Console.WriteLine ("expected: FRAMES KEY... mx=X my=Y");
				continue;
			}
			Input.keys.Clear ();
			Input.mouseX = Input.mouseY = 0;
			KeyCode key;
			foreach (string word in words [1..]) {
				if (word.StartsWith ("mx="))
					Input.mouseX = float.Parse (word.Substring (3));
				else if (word.StartsWith ("my="))
					Input.mouseY = float.Parse (word.Substring (3));
				else if (Enum.TryParse (word, out key))
					Input.keys.Add (key);
				else
					Console.WriteLine ("unknown key: " + word);
			}
			for (int i = 0; i < frames; i++)
				Engine.Frame ();
			Console.WriteLine ("time " + Time.time.ToString ("F2"));
			if (Camera.main) {
				Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2));
				RaycastHit sight = Physics.RaycastAll (ray, 300).OrderBy (h => Vector3.Distance (h.point, ray.origin)).FirstOrDefault ();
				Console.WriteLine ("camera at " + ray.origin + " facing " + ray.direction + (sight.collider ? ", in sight: " + sight.collider.gameObject.name + " at " + sight.point : ""));
			}
			foreach (string draw in GUI.draws)
				Console.WriteLine ("  " + draw);
		}
	}
}
