// Stand-in for the Unity engine (the host, not rebuilt): plain physics. Bodies fall and move by their
// velocity, and their solid colliders are pushed out of solid colliders that have no body, losing
// the velocity into them and a tenth a frame of their sliding.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each step adds gravity to every live body's velocity, moves the body, pushes its solid
	/// collider out of solid colliders that have no body, and sends enter messages for new
	/// contacts. Unlike Unity, bodies never hit other bodies, never spin and have no mass, and no
	/// stay or exit messages are sent.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool fixedAngle;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider2D : Component
	{
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);

		public override Bounds bounds { get { return Physics.Box (transform, size); } }
	}

	public class Collider : Component
	{
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Physics.Box (transform, size); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		public override Bounds bounds { get { return new Bounds (transform.position, Vector3.one * radius * 2); } }
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		internal static readonly HashSet<(Component, Component)> touching = new HashSet<(Component, Component)> ();

		/// <summary>Axis-aligned bounds of a box of that size around the transform.</summary>
		internal static Bounds Box (Transform transform, Vector3 size)
		{
			Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
			for (int corner = 0; corner < 8; corner++) {
				Vector3 point = transform.TransformPoint (Vector3.Scale (size, new Vector3 ((corner & 1) - 0.5f, (corner >> 1 & 1) - 0.5f, (corner >> 2) - 0.5f)));
				for (int i = 0; i < 3; i++) {
					min [i] = Mathf.Min (min [i], point [i]);
					max [i] = Mathf.Max (max [i], point [i]);
				}
			}
			return new Bounds ((min + max) / 2, max - min);
		}

		/// <summary>The smallest move along the first axes that takes a out of b, or zero where they don't overlap.</summary>
		internal static Vector3 Separation (Bounds a, Bounds b, int axes)
		{
			Vector3 best = Vector3.zero;
			float least = float.MaxValue;
			for (int i = 0; i < axes; i++) {
				float up = b.max [i] - a.min [i], down = a.max [i] - b.min [i];
				if (up <= 0 || down <= 0)
					return Vector3.zero;
				if (Mathf.Min (up, down) < least) {
					least = Mathf.Min (up, down);
					best = Vector3.zero;
					best [i] = up < down ? up : -down;
				}
			}
			return best;
		}

		internal static bool Overlap2D (Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}

		/// <summary>Moves a body by its velocity, then out of the static solids it entered, with friction; returns what it touches.</summary>
		static List<Component> Move (Transform body, ref Vector3 velocity, Func<Bounds> mine, IEnumerable<(Component, Bounds)> solids, int axes, float dt)
		{
			List<Component> touched = new List<Component> ();
			velocity += gravity * dt;
			body.position += velocity * dt;
			foreach ((Component solid, Bounds bounds) in solids) {
				Vector3 push = mine == null ? Vector3.zero : Separation (mine (), bounds, axes);
				if (push.magnitude == 0)
					continue;
				body.position += push;
				for (int i = 0; i < 3; i++)
					velocity [i] = push [i] * velocity [i] < 0 ? 0 : push [i] == 0 ? velocity [i] * 0.9f : velocity [i];
				touched.Add (solid);
			}
			return touched;
		}

		internal static void Simulate (float dt)
		{
			List<Collider2D> colliders2D = Engine.Live<Collider2D> ().ToList ();
			List<Collider> colliders = Engine.Live<Collider> ().ToList ();
			var solids2D = colliders2D.Where (c => !c.isTrigger && c.rigidbody2D == null).Select (c => ((Component)c, c.bounds)).ToList ();
			var solids = colliders.Where (c => !c.isTrigger && c.rigidbody == null).Select (c => ((Component)c, c.bounds)).ToList ();
			HashSet<(Component, Component)> now = new HashSet<(Component, Component)> ();
			foreach (Rigidbody2D body in Engine.Live<Rigidbody2D> ().ToList ()) {
				Collider2D own = body.collider2D;
				Vector3 velocity = body.velocity;
				// 2D bodies fall by Physics.gravity, where Unity uses Physics2D.gravity, and their
				// contacts send no OnCollisionEnter2D, which Unity would send.
				Move (body.transform, ref velocity, own == null || own.isTrigger ? (Func<Bounds>)null : () => own.bounds, solids2D, 2, dt);
				body.velocity = velocity;
			}
			foreach (Rigidbody body in Engine.Live<Rigidbody> ().ToList ()) {
				Collider own = body.collider;
				Vector3 velocity = body.velocity, before = velocity + gravity * dt;
				foreach (Component solid in Move (body.transform, ref velocity, own == null || own.isTrigger ? (Func<Bounds>)null : () => own.bounds, solids, 3, dt)) {
					now.Add ((own, solid));
					if (!touching.Contains ((own, solid))) {
						Engine.Send (body.gameObject, "OnCollisionEnter", new Collision { relativeVelocity = before });
						Engine.Send (solid.gameObject, "OnCollisionEnter", new Collision { relativeVelocity = -before });
					}
				}
				body.velocity = velocity;
			}
			for (int i = 0; i < colliders2D.Count; i++)
				for (int j = i + 1; j < colliders2D.Count; j++) {
					Collider2D a = colliders2D [i], b = colliders2D [j];
					// Trigger pairs are taken from all 2D colliders, even where neither collider
					// has a Rigidbody2D, while Unity sends OnTriggerEnter2D only when one of the
					// pair has a body.
					if (!(a.isTrigger || b.isTrigger) || a == null || b == null || !Overlap2D (a.bounds, b.bounds))
						continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) {
						Engine.Send (a.gameObject, "OnTriggerEnter2D", b);
						Engine.Send (b.gameObject, "OnTriggerEnter2D", a);
					}
				}
			touching.Clear ();
			touching.UnionWith (now);
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapCircleAll (Vector2 point, float radius)
		{
			return Engine.Live<Collider2D> ().Where (c => {
				Bounds b = c.bounds;
				Vector2 nearest = new Vector2 (Mathf.Clamp (point.x, b.min.x, b.max.x), Mathf.Clamp (point.y, b.min.y, b.max.y));
				return (nearest - point).magnitude <= radius;
			}).ToArray ();
		}

		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D> ();
			direction = direction.normalized;
			foreach (Collider2D collider in Engine.Live<Collider2D> ()) {
				float enter = 0, exit = distance;
				Bounds b = collider.bounds;
				for (int i = 0; i < 2; i++) {
					float o = i == 0 ? origin.x : origin.y, d = i == 0 ? direction.x : direction.y;
					if (Mathf.Abs (d) < 1e-6f) {
						if (o < b.min [i] || o > b.max [i])
							exit = -1;
						continue;
					}
					float t1 = (b.min [i] - o) / d, t2 = (b.max [i] - o) / d;
					enter = Mathf.Max (enter, Mathf.Min (t1, t2));
					exit = Mathf.Min (exit, Mathf.Max (t1, t2));
				}
				if (enter <= exit)
					hits.Add (new RaycastHit2D { collider = collider, distance = enter });
			}
			return hits.OrderBy (h => h.distance).ToArray ();
		}
	}
}
