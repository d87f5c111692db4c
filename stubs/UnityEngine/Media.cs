// Stand-in for Unity's engine: sound, art, lights, the camera and the GUI, with no sound card or screen behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		public double scheduled = -1;
		float level = 1;

		public float volume {
			get { return level; }
			set { level = Mathf.Clamp (value, 0, 1); }
		}

		public void Play ()
		{
			// Only records the start time; unlike Unity, no sound plays.
			scheduled = AudioSettings.dspTime;
		}

		public void PlayScheduled (double time)
		{
			scheduled = time;
		}
	}

	public static class AudioSettings
	{
		/// <summary>
		/// Follows Time.time here, while Unity's dspTime is the audio system's own clock.
		/// </summary>
		public static double dspTime { get { return Time.time; } }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object
	{
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public LightType type;
		public float range = 10, intensity = 1;
	}

	public class Camera : Behaviour
	{
		public static Camera main;

		public static Camera mainCamera { get { return main; } }

		public Camera ()
		{
			// Each new camera becomes main here; Unity's Camera.main is the first enabled camera
			// tagged MainCamera.
			main = this;
		}

		// A field of view of 60 degrees, from the camera through the point of the screen.
		public Ray ScreenPointToRay (Vector3 position)
		{
			float scale = (float)Math.Tan (Math.PI / 6) / (Screen.height / 2f);
			return new Ray (transform.position, transform.rotation * new Vector3 ((position.x - Screen.width / 2f) * scale, (position.y - Screen.height / 2f) * scale, 1));
		}
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle ();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin ();
		// What the last OnGUI drew, for the start to show.
		public static List<string> draws = new List<string> ();

		public static void DrawTexture (Rect position, Texture image)
		{
			draws.Add (image.name + " " + position);
		}

		public static void Label (Rect position, string text)
		{
			draws.Add ("\"" + text + "\" " + position);
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
