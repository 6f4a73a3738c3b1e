// Stand-in for the Unity engine: cameras, sound, animation, textures, the immediate-mode GUI and
// Resources, as the game's scripts use them. Nothing is drawn or heard: sounds are printed, and
// what the GUI drew on the last frame is kept in a list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Orthographic and axis-aligned: one world unit a pixel, screen origin at the bottom-left.</summary>
	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay (Vector3 p) { return new Ray (transform.position + new Vector3 (p.x, p.y, 0), Vector3.forward); }
		public Vector3 WorldToScreenPoint (Vector3 p) { return p - transform.position; }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return transform.position + p; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public bool loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		float startAt = float.NaN;
		bool announced;

		public bool isPlaying { get { return Time.time >= startAt && (loop || clip == null || Time.time < startAt + clip.length); } }
		public void PlayDelayed (float delay)
		{
			startAt = Time.time + delay;
			announced = false;
		}
		public void Stop () { startAt = float.NaN; }
		public void PlayOneShot (AudioClip clip)
		{
			if (clip)
				Engine.Print ("sound: " + clip.name + " (" + name + ")");
		}
		internal void Announce ()
		{
			if (!announced && clip && Time.time >= startAt) {
				announced = true;
				Engine.Print ("sound: " + clip.name + (loop ? " looping" : "") + " (" + name + ")");
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip (string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1;
		public int layer;
		public WrapMode wrapMode;
		internal float startedAt = float.NaN;
		public float length { get { return clip.length; } }
		internal bool playing { get { return wrapMode == WrapMode.Loop ? !float.IsNaN (startedAt) : Time.time < startedAt + length; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public void AddClip (AnimationClip clip, string newName) { states [newName] = new AnimationState { clip = clip }; }
		public AnimationState this [string name] { get { AnimationState s; return states.TryGetValue (name, out s) ? s : null; } }
		public bool IsPlaying (string name) { return states.ContainsKey (name) && states [name].playing; }
		public IEnumerable<string> Playing { get { return states.Where (s => s.Value.playing).Select (s => s.Key); } }

		/// <summary>Starts the clip and stops the others on its layer; one already playing goes on.</summary>
		public bool Play (string name)
		{
			AnimationState s = this [name];
			if (s == null)
				return false;
			foreach (AnimationState other in states.Values)
				if (other != s && other.layer == s.layer)
					other.startedAt = float.NaN;
			if (!s.playing)
				s.startedAt = Time.time;
			return true;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState active = new GUIStyleState (), normal = new GUIStyleState ();
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle (), label = new GUIStyle ();
	}

	/// <summary>A button is pressed when the mouse goes down inside it this frame (GUI y counts from the top).</summary>
	public static class GUI
	{
		public static int depth;
		public static GUISkin skin;
		/// <summary>What OnGUI drew on the last frame, one line each.</summary>
		public static List<string> drawn = new List<string> ();

		public static void DrawTexture (Rect position, Texture image) { drawn.Add ("texture " + image.name + " " + position); }
		public static void Label (Rect position, string text) { drawn.Add ("label \"" + text + "\" " + position); }
		public static bool Button (Rect position, string text)
		{
			drawn.Add ("button " + (skin ? skin.name : "") + " " + position + " tap " + (int)(position.x + position.width / 2) + " " + (int)(Screen.height - position.y - position.height / 2));
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown (0) && position.Contains (new Vector2 (m.x, Screen.height - m.y));
		}
	}

	/// <summary>Reads Resources/&lt;path&gt;.png (a texture, or a skin whose buttons show it) or .wav beside the assemblies.</summary>
	public static class Resources
	{
		public static Object Load (string path, Type type)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName (path);
			if (type == typeof(AudioClip)) {
				if (!File.Exists (file + ".wav"))
					return null;
				byte[] wav = File.ReadAllBytes (file + ".wav");
				return new AudioClip (name, (wav.Length - 44) / (float)BitConverter.ToInt32 (wav, 28));
			}
			if (!File.Exists (file + ".png"))
				return null;
			byte[] png = File.ReadAllBytes (file + ".png");
			Func<int, int> at = i => png [i] << 24 | png [i + 1] << 16 | png [i + 2] << 8 | png [i + 3];
			Texture2D tex = new Texture2D { name = name, width = at (16), height = at (20) };
			if (type != typeof(GUISkin))
				return tex;
			GUISkin skin = new GUISkin { name = name };
			skin.button.active.background = skin.button.normal.background = tex;
			return skin;
		}
	}
}
