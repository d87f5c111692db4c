// Stand-in for Unity's engine: rigidbodies, box and sphere colliders, contacts and the physics queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezeRotationY = 32, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public RigidbodyConstraints constraints;
		internal Vector3 force;

		public void AddForce (Vector3 force)
		{
			this.force += force;
		}

		public void AddForce (float x, float y, float z)
		{
			AddForce (new Vector3 (x, y, z));
		}

		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius)
				AddForce (away.normalized * explosionForce * (1 - away.magnitude / explosionRadius));
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;

		// Whether a sphere reaches into this collider: the way out of it and how deep it is in.
		internal abstract bool Touch (Vector3 centre, float radius, out Vector3 normal, out float depth);

		// How far along the ray it enters this collider, negative when it doesn't.
		internal abstract float Cast (Ray ray);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float size {
			get {
				Vector3 s = transform.localScale;
				return radius * Math.Max (Math.Abs (s.x), Math.Max (Math.Abs (s.y), Math.Abs (s.z)));
			}
		}

		internal override bool Touch (Vector3 centre, float radius, out Vector3 normal, out float depth)
		{
			Vector3 d = centre - transform.position;
			normal = d.magnitude > 0 ? d.normalized : Vector3.up;
			depth = radius + size - d.magnitude;
			return depth > 0;
		}

		internal override float Cast (Ray ray)
		{
			Vector3 o = ray.origin - transform.position;
			float b = Vector3.Dot (o, ray.direction), disc = b * b - Vector3.Dot (o, o) + size * size;
			return disc < 0 ? -1 : -b - (float)Math.Sqrt (disc);
		}
	}

	public class BoxCollider : Collider
	{
		float reach { get { return transform.localScale.magnitude / 2; } }

		internal override bool Touch (Vector3 centre, float radius, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero;
			depth = 0;
			if (Vector3.Distance (centre, transform.position) > radius + reach)
				return false;
			Vector3 p = transform.rotation.inverse * (centre - transform.position), near = p, inward = Vector3.zero;
			float inside = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float half = Math.Abs (transform.localScale [i]) / 2;
				near [i] = Mathf.Clamp (p [i], -half, half);
				if (half - Math.Abs (p [i]) < inside) {
					inside = half - Math.Abs (p [i]);
					inward = Vector3.zero;
					inward [i] = p [i] < 0 ? -1 : 1;
				}
			}
			Vector3 d = p - near;
			normal = transform.rotation * (d.magnitude > 0 ? d.normalized : inward);
			depth = d.magnitude > 0 ? radius - d.magnitude : radius + inside;
			return depth > 0;
		}

		internal override float Cast (Ray ray)
		{
			Vector3 v = transform.position - ray.origin;
			float along = Vector3.Dot (v, ray.direction);
			if (Vector3.Dot (v, v) - along * along > reach * reach)
				return -1;
			Vector3 o = transform.rotation.inverse * (ray.origin - transform.position), d = transform.rotation.inverse * ray.direction;
			float enter = float.MinValue, exit = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float half = Math.Abs (transform.localScale [i]) / 2, t1 = (-half - o [i]) / d [i], t2 = (half - o [i]) / d [i];
				enter = Math.Max (enter, Math.Min (t1, t2));
				exit = Math.Min (exit, Math.Max (t1, t2));
			}
			return enter <= exit ? enter : -1;
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static List<Collider> Colliders ()
		{
			List<Collider> all = new List<Collider> ();
			foreach (GameObject go in Engine.scene)
				if (go.active)
					foreach (Component component in go.components)
						if (component is Collider)
							all.Add ((Collider)component);
			return all;
		}

		public static RaycastHit[] RaycastAll (Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit> ();
			foreach (Collider collider in Colliders ()) {
				float t = collider.Cast (ray);
				if (t >= 0 && t <= distance)
					hits.Add (new RaycastHit { collider = collider, point = ray.origin + ray.direction * t });
			}
			return hits.ToArray ();
		}

		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance)
		{
			return RaycastAll (new Ray (origin, direction), distance);
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			Vector3 normal;
			float depth;
			return Colliders ().FindAll (c => c.Touch (position, radius, out normal, out depth)).ToArray ();
		}

		public static bool CheckSphere (Vector3 position, float radius)
		{
			return OverlapSphere (position, radius).Length > 0;
		}

		// One step: each rigidbody's forces, gravity and drag move it, static colliders push it out,
		// and the contacts that start send OnCollisionEnter, or OnTriggerEnter where a trigger is in them.
		internal static void Step ()
		{
			List<Collider> all = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Collider a in all) {
				Rigidbody body = a.rigidbody;
				SphereCollider sphere = a as SphereCollider;
				// Only a rigidbody with a sphere collider on its own object moves here, and
				// constraints and angularVelocity are ignored; Unity also moves bodies with other
				// colliders.
				if (body == null || sphere == null)
					continue;
				body.velocity += (body.force + new Vector3 (0, -9.81f, 0)) * Time.deltaTime;
				body.velocity *= Math.Max (0, 1 - body.drag * Time.deltaTime);
				body.force = Vector3.zero;
				a.transform.position += body.velocity * Time.deltaTime;
				foreach (Collider b in all) {
					Vector3 normal;
					float depth;
					if (b.gameObject == a.gameObject || now.Contains ((b, a)) || !b.Touch (a.transform.position, sphere.size, out normal, out depth))
						continue;
					// Only a collider without a rigidbody pushes the sphere out; two rigidbodies
					// overlap freely here, though they still get OnCollisionEnter, while Unity
					// separates them.
					if (!a.isTrigger && !b.isTrigger && b.rigidbody == null) {
						a.transform.position += normal * depth;
						body.velocity -= normal * Math.Min (0, Vector3.Dot (body.velocity, normal));
					}
					now.Add ((a, b));
					if (touching.Contains ((a, b)) || touching.Contains ((b, a)))
						continue;
					// Only the Enter messages exist in this stub; Unity also sends
					// OnCollisionStay, OnCollisionExit, OnTriggerStay and OnTriggerExit.
					if (a.isTrigger || b.isTrigger) {
						Engine.Send (a.gameObject, "OnTriggerEnter", b);
						Engine.Send (b.gameObject, "OnTriggerEnter", a);
					} else {
						Engine.Send (a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Engine.Send (b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			}
			touching = now;
		}
	}
}
