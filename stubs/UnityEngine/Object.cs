// Stand-in for the Unity engine: objects, components, transforms and behaviours, as the game's
// scripts use them. A destroyed object compares equal to null and converts to false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, dying;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool aGone = !a, bGone = !b;
			return aGone || bGone ? aGone && bGone : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override string ToString () { return name; }

		/// <summary>Marks the object now; it is gone at the end of the frame, as in Unity.</summary>
		public static void Destroy (Object o)
		{
			if (o)
				Engine.Destroy (o);
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Component> found = Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).Where (type.IsInstanceOfType).ToList ();
			Array array = Array.CreateInstance (type, found.Count);
			for (int i = 0; i < found.Count; i++)
				array.SetValue (found [i], i);
			return (Object[])array;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		bool active = true;
		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only stores the flag here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts when it turns on or off.
		/// </summary>
		public void SetActive (bool value) { active = value; }

		/// <summary>
		/// Only an exact name matches here; Unity also takes a path with slashes that walks down
		/// the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy); }

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			// As Unity's loading does, each serialized settings class field gets an instance.
			foreach (var f in typeof(T).GetFields ())
				if (f.FieldType.IsClass && (f.FieldType.Attributes & TypeAttributes.Serializable) != 0 && f.FieldType != typeof(string) && !f.FieldType.IsArray && f.GetValue (c) == null)
					f.SetValue (c, Activator.CreateInstance (f.FieldType));
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public Component GetComponent (string type) { return components.FirstOrDefault (c => c.GetType ().Name == type); }
		public T[] GetComponents<T> () where T : Component { return components.OfType<T> ().ToArray (); }
		public T GetComponentInChildren<T> () where T : Component
		{
			if (!activeInHierarchy)
				return null;
			return GetComponent<T> () ?? transform.children.Select (t => t.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Camera camera { get { return gameObject.camera; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public Component GetComponent (string type) { return gameObject.GetComponent (type); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T> (); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position, rotation and size, as in Unity.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value)
					value.children.Add (this);
				position = p;
				rotation = r;
				Vector3 ps = value ? value.lossyScale : Vector3.one;
				localScale = new Vector3 (s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		public Transform root { get { return parent ? parent.root : this; } }
		public Vector3 lossyScale { get { return parent ? Vector3.Scale (parent.lossyScale, localScale) : localScale; } }
		public Vector3 position {
			get { return parent ? parent.position + parent.rotation * Vector3.Scale (parent.lossyScale, localPosition) : localPosition; }
			set {
				if (!parent) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse (parent.rotation) * (value - parent.position), s = parent.lossyScale;
				localPosition = new Vector3 (v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse (parent.rotation) * value : value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public void Rotate (float x, float y, float z) { localRotation = localRotation * Quaternion.Euler (x, y, z); }
		public void Rotate (Vector3 euler) { Rotate (euler.x, euler.y, euler.z); }
		public void Translate (float x, float y, float z) { position = position + rotation * new Vector3 (x, y, z); }
		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			if (d.magnitude > 1e-6f)
				rotation = Quaternion.LookRotation (d);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it calls nothing, whereas Unity calls OnEnable or
		/// OnDisable on the script.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke (string methodName, float time)
		{
			Engine.Later (this, time, () => Engine.Send (this, methodName));
		}
		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine ((IEnumerator)Engine.Send (this, methodName));
		}
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Engine.Resume (this, routine);
			return new Coroutine ();
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
