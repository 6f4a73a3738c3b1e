// Stand-in for the Unity engine: the frame loop (the host's handle, a type Unity itself doesn't
// have), time, input, the application and its settings, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 0.02f;
		internal static List<GameObject> objects = new List<GameObject> ();
		static List<Object> doomed = new List<Object> ();
		static List<KeyValuePair<float, Func<bool>>> timers = new List<KeyValuePair<float, Func<bool>>> ();
		static long frame;
		/// <summary>The scene that Application.LoadLevel asked for, or -1; the host loads it.</summary>
		public static int levelToLoad = -1;
		/// <summary>Everything the stand-in printed, for the host and tests to read.</summary>
		public static List<string> log = new List<string> ();

		public static void Print (string line)
		{
			log.Add (line);
			Console.WriteLine (line);
		}

		/// <summary>Drops the old scene's objects, as loading a scene does.</summary>
		public static void NewScene ()
		{
			objects.Clear ();
			timers.Clear ();
			doomed.Clear ();
			Physics.touching.Clear ();
			Time.levelLoad = Time.time;
			levelToLoad = -1;
		}

		static IEnumerable<MonoBehaviour> Live ()
		{
			return objects.ToArray ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.ToArray ()).OfType<MonoBehaviour> ().Where (b => b.enabled && !b.dying);
		}

		/// <summary>One frame: Start, physics, Update, coroutines and Invoke, LateUpdate, OnGUI.</summary>
		public static void Frame ()
		{
			Input.BeginFrame ();
			foreach (MonoBehaviour b in Live ().Where (b => !b.started).ToList ()) {
				b.started = true;
				Send (b, "Start");
			}
			Physics.Step ();
			foreach (MonoBehaviour b in Live ().ToList ())
				if (b.started)
					Send (b, "Update");
			foreach (var t in timers.ToList ())
				if (t.Key <= Time.time + 1e-4f) {
					timers.Remove (t);
					t.Value ();
				}
			foreach (MonoBehaviour b in Live ().ToList ())
				Send (b, "LateUpdate");
			GUI.drawn.Clear ();
			foreach (MonoBehaviour b in Live ().ToList ())
				Send (b, "OnGUI");
			foreach (AudioSource a in objects.SelectMany (g => g.components).OfType<AudioSource> ())
				a.Announce ();
			foreach (Object o in doomed)
				o.destroyed = true;
			foreach (GameObject g in objects)
				g.components.RemoveAll (c => c.destroyed);
			objects.RemoveAll (g => g.destroyed);
			doomed.Clear ();
			Input.EndFrame ();
			frame++;
			Time.time = (float)(frame * (double)step);
		}

		internal static void Destroy (Object o)
		{
			o.dying = true;
			doomed.Add (o);
			GameObject g = o as GameObject;
			if (g) {
				foreach (Component c in g.components)
					Destroy (c);
				foreach (Transform child in g.transform.children.ToList ())
					Destroy (child.gameObject);
				if (g.transform.parent)
					g.transform.parent.children.Remove (g.transform);
			}
		}

		/// <summary>Calls a behaviour's method by name, private ones too, as Unity's messages do.</summary>
		internal static object Send (MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || m.GetParameters ().Length != args.Length)
				return null;
			try {
				return m.Invoke (b, args);
			} catch (TargetInvocationException e) {
				// Unity logs a script's exception and goes on with the frame.
				Print ("Exception in " + b.GetType ().Name + "." + method + ": " + e.InnerException);
				return null;
			}
		}

		internal static void Later (MonoBehaviour owner, float delay, Action action)
		{
			timers.Add (new KeyValuePair<float, Func<bool>> (Time.time + delay, () => {
				if (owner && !owner.dying)
					action ();
				return true;
			}));
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null || !owner || owner.dying || !routine.MoveNext ())
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			Later (owner, wait != null ? wait.seconds : step, () => Resume (owner, routine));
		}
	}

	public static class Time
	{
		internal static float levelLoad;
		/// <summary>
		/// time advances by exactly Engine.step each frame, and deltaTime always returns that step,
		/// unlike Unity, where both follow the real clock.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.step; } }
		public static float timeSinceLevelLoad { get { return time - levelLoad; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host presses, moves and releases one pointer. On a phone (platform 8 or 11) it is a touch,
	/// and the mouse follows the first touch as Unity simulates it.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool held, wasHeld, down, up;
		static List<Touch> touches = new List<Touch> ();
		static KeyCode pressedKey, keyThisFrame;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches [index]; }
		/// <summary>
		/// The button argument is ignored, so every button reads the one pointer, unlike Unity,
		/// where 0, 1 and 2 are separate mouse buttons.
		/// </summary>
		public static bool GetMouseButton (int button) { return held; }
		public static bool GetMouseButtonDown (int button) { return down; }
		public static bool GetMouseButtonUp (int button) { return up; }
		public static bool GetKeyDown (KeyCode key) { return keyThisFrame == key; }

		static bool Phone { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }

		public static void Press (float x, float y)
		{
			mousePosition = new Vector3 (x, y, 0);
			held = true;
			if (Phone)
				touches = new List<Touch> { new Touch { position = mousePosition, phase = TouchPhase.Began } };
		}
		public static void Move (float x, float y)
		{
			mousePosition = new Vector3 (x, y, 0);
			if (touches.Count > 0)
				touches [0] = new Touch { position = mousePosition, phase = TouchPhase.Moved };
		}
		public static void Release ()
		{
			held = false;
			if (touches.Count > 0)
				touches [0] = new Touch { position = mousePosition, phase = TouchPhase.Ended };
		}
		public static void PressKey (KeyCode key) { pressedKey = key; }

		internal static void BeginFrame ()
		{
			down = held && !wasHeld;
			up = !held && wasHeld;
			wasHeld = held;
			keyThisFrame = pressedKey;
			pressedKey = KeyCode.None;
		}
		internal static void EndFrame ()
		{
			if (touches.Count > 0 && touches [0].phase == TouchPhase.Ended)
				touches.Clear ();
			else if (touches.Count > 0)
				touches [0] = new Touch { position = mousePosition, phase = TouchPhase.Stationary };
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static int loadedLevel;
		/// <summary>
		/// Prints and records the index in Engine.levelToLoad, unlike Unity, which replaces the
		/// scene; only Scene.Frames acts on the request.
		/// </summary>
		public static void LoadLevel (int index)
		{
			Engine.Print ("Application.LoadLevel(" + index + ")");
			Engine.levelToLoad = index;
		}
		/// <summary>
		/// Only prints, unlike Unity, which closes the running player.
		/// </summary>
		public static void Quit () { Engine.Print ("Application.Quit()"); }
	}

	public enum ScreenOrientation { Unknown = 0, LandscapeLeft = 3 }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800x480 unless set, unlike Unity, where width and height report the actual
		/// display.
		/// </summary>
		public static int width = 800, height = 480;
		public static ScreenOrientation orientation;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static int GetInt (string key, int defaultValue = 0) { object v; return prefs.TryGetValue (key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static string GetString (string key, string defaultValue = "") { object v; return prefs.TryGetValue (key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.Print ("Debug.Log: " + message); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>The leaderboard is a sign-in service: this stand-in only says it was asked for.</summary>
	public static class Social
	{
		public static void ShowLeaderboardUI () { Engine.Print ("Social.ShowLeaderboardUI()"); }
	}
}
