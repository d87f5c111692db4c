// Stand-in for Unity's engine: the scene, the frame loop, level loading, time, input and the log.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// What the Unity player does for the scripts: the start calls it to load a level and to run each frame.
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject> ();
		internal static List<GameObject> doomed = new List<GameObject> ();

		// Takes an object out of the scene, as a prefab that Instantiate copies.
		public static GameObject Prefab (GameObject go)
		{
			scene.Remove (go);
			return go;
		}

		public static void Load (string level)
		{
			foreach (GameObject go in scene.ToArray ())
				if (!go.kept)
					Remove (go);
			Application.levels [level] ();
		}

		public static void Frame ()
		{
			for (bool again = true; again;) {
				again = false;
				foreach (MonoBehaviour behaviour in Behaviours (false)) {
					behaviour.started = again = true;
					Call (behaviour, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here; Unity runs it as many times as its
			// fixed timestep needs, which can be none or several.
			foreach (MonoBehaviour behaviour in Behaviours (true))
				Call (behaviour, "FixedUpdate");
			Physics.Step ();
			foreach (MonoBehaviour behaviour in Behaviours (true))
				Call (behaviour, "Update");
			GUI.draws.Clear ();
			foreach (MonoBehaviour behaviour in Behaviours (true))
				Call (behaviour, "OnGUI");
			foreach (GameObject go in doomed)
				Remove (go);
			doomed.Clear ();
			Time.time += Time.deltaTime;
			Input.last = new HashSet<KeyCode> (Input.keys);
			string level = Application.level;
			Application.level = null;
			if (level != null)
				Load (level);
		}

		static List<MonoBehaviour> Behaviours (bool started)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in scene)
				if (go.active)
					foreach (Component component in go.components)
						if (component is MonoBehaviour && ((MonoBehaviour)component).enabled && ((MonoBehaviour)component).started == started)
							list.Add ((MonoBehaviour)component);
			return list;
		}

		static void Remove (GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
				component.destroyed = true;
			scene.Remove (go);
			foreach (GameObject child in scene.FindAll (o => o.transform.parent == go.transform))
				Remove (child);
		}

		internal static void Send (GameObject go, string method, object value)
		{
			foreach (Component component in go.components.ToArray ())
				if (component is MonoBehaviour)
					Call ((MonoBehaviour)component, method, value);
		}

		// A message to a script, private methods included; what it throws is logged and the frame goes on.
		static void Call (MonoBehaviour behaviour, string method, params object[] args)
		{
			MethodInfo info = behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				if (info != null)
					info.Invoke (behaviour, info.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}
	}

	public static class Application
	{
		public static Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		internal static string level;

		public static void LoadLevel (string name)
		{
			level = name;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 seconds each frame in this stub; in Unity, deltaTime is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
		public static bool showCursor = true;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Log (message);
		}
	}

	public enum KeyCode { Space, A, D, S, W, Return, Escape, LeftControl, RightControl, Mouse0 }

	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static float mouseX, mouseY;
		internal static HashSet<KeyCode> last = new HashSet<KeyCode> ();

		public static bool anyKeyDown { get { return !last.IsSupersetOf (keys); } }

		public static bool GetKeyDown (KeyCode key)
		{
			return keys.Contains (key) && !last.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return !keys.Contains (key) && last.Contains (key);
		}

		public static bool GetMouseButtonDown (int button)
		{
			return GetKeyDown (KeyCode.Mouse0 + button);
		}

		public static float GetAxis (string axisName)
		{
			// Keys give -1, 0 or 1 at once and any other axis name reads as the mouse Y value;
			// Unity smooths keyboard axes and treats an unset axis name as an error.
			switch (axisName) {
			case "Vertical":
				return (keys.Contains (KeyCode.W) ? 1 : 0) - (keys.Contains (KeyCode.S) ? 1 : 0);
			case "Horizontal":
				return (keys.Contains (KeyCode.D) ? 1 : 0) - (keys.Contains (KeyCode.A) ? 1 : 0);
			case "Mouse X":
				return mouseX;
			default:
				return mouseY;
			}
		}
	}
}
