// Stand-in for the Unity engine: plain physics. Each collider is an axis-aligned box around its
// object (size x scale, rotation ignored); nothing moves by itself, the host moves objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t; t = t.parent)
					if (t.rigidbody)
						return t.rigidbody;
				return null;
			}
		}
		internal Vector3 min { get { return transform.position - extents; } }
		internal Vector3 max { get { return transform.position + extents; } }
		Vector3 extents {
			get {
				Vector3 s = Vector3.Scale (size, transform.lossyScale) / 2;
				return new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z));
			}
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
	}

	/// <summary>
	/// Only two members here; Unity also defines the per-axis freeze values, FreezePosition and
	/// FreezeRotation.
	/// </summary>
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
	}

	/// <summary>Holds the torques the scripts set; the host sets rpm in place of the physics that would spin it.</summary>
	public class WheelCollider : Component
	{
		/// <summary>
		/// Here rpm is a writable field; Unity's is read-only and comes from the simulation.
		/// </summary>
		public float motorTorque, brakeTorque, steerAngle, rpm;
	}

	/// <summary>
	/// Empty here; Unity's WheelHit carries contact data such as the point, the normal and the
	/// collider.
	/// </summary>
	public struct WheelHit
	{
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public struct ContactPoint
	{
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		internal static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();

		static List<Collider> Live ()
		{
			return Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<Collider> ().Where (c => c.enabled && !c.dying).ToList ();
		}

		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			return Raycast (ray.origin, ray.direction, out hit, float.PositiveInfinity);
		}

		/// <summary>The nearest hit; a collider that holds the ray's origin is skipped.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = distance };
			Vector3 d = direction.normalized;
			foreach (Collider c in Live ()) {
				Vector3 lo = c.min, hi = c.max;
				float near = 0, far = hit.distance;
				bool inside = true;
				for (int i = 0; i < 3 && near <= far; i++) {
					inside &= origin [i] >= lo [i] && origin [i] <= hi [i];
					if (Math.Abs (d [i]) < 1e-9f) {
						if (origin [i] < lo [i] || origin [i] > hi [i])
							far = -1;
						continue;
					}
					float a = (lo [i] - origin [i]) / d [i], b = (hi [i] - origin [i]) / d [i];
					near = Math.Max (near, Math.Min (a, b));
					far = Math.Min (far, Math.Max (a, b));
				}
				if (!inside && near <= far && (hit.collider == null || near < hit.distance))
					hit = new RaycastHit { collider = c, distance = near };
			}
			return hit.collider != null;
		}

		static bool Overlap (Collider a, Collider b)
		{
			Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
			for (int i = 0; i < 3; i++)
				if (ahi [i] <= blo [i] || bhi [i] <= alo [i])
					return false;
			return true;
		}

		/// <summary>Sends OnTriggerEnter or OnCollisionEnter for each pair that starts to overlap.</summary>
		internal static void Step ()
		{
			List<Collider> all = Live ();
			var now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || ra == rb || !Overlap (a, b))
						continue;
					var pair = Tuple.Create (a, b);
					now.Add (pair);
					if (touching.Contains (pair))
						continue;
					if (a.isTrigger || b.isTrigger) {
						Send (a, "OnTriggerEnter", b);
						Send (b, "OnTriggerEnter", a);
					} else {
						Send (a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { thisCollider = a, otherCollider = b } } });
						Send (b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { thisCollider = b, otherCollider = a } } });
					}
				}
			touching = now;
		}

		/// <summary>To the behaviours of the collider's object and of the object holding its rigidbody.</summary>
		static void Send (Collider c, string message, object arg)
		{
			Rigidbody body = c.attachedRigidbody;
			var targets = new List<GameObject> { c.gameObject };
			if (body && body.gameObject != c.gameObject)
				targets.Add (body.gameObject);
			foreach (GameObject g in targets)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ())
					if (!b.dying)
						Engine.Send (b, message, arg);
		}
	}
}
