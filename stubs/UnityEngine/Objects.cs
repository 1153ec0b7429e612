// Stand-in for the Unity engine (the host, not rebuilt): objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		internal virtual bool IsDestroyed { get { return destroyed; } }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.IsDestroyed, bNull = ReferenceEquals (b, null) || b.IsDestroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals is plain reference equality here, so a destroyed object does not equal null; in
		/// Unity, Equals follows the same null rule as ==.
		/// </summary>
		public override bool Equals (object other) { return ReferenceEquals (this, other); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here; any other original throws
			// InvalidCastException, where Unity also clones components and other assets.
			return Engine.Clone ((GameObject)original, position, rotation);
		}

		public static void Destroy (Object obj) { Engine.Destroy (obj); }
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }
		public static T[] FindObjectsOfType<T> () where T : Component { return Engine.Live<T> ().ToArray (); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();

		/// <summary>Host side: a prefab is an asset, and neither it nor its children wake, start or update.</summary>
		public bool isPrefab;

		public GameObject (string name, params Type[] types) : this (name, types.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ())
		{
			foreach (Type type in types)
				if (!typeof (Transform).IsAssignableFrom (type))
					AddComponent (type);
		}

		internal GameObject (string name, Transform transform)
		{
			this.name = name;
			Engine.objects.Add (this);
			Attach (transform);
		}

		public Transform transform { get; private set; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		internal bool IsAsset { get { return transform.root.gameObject.isPrefab; } }

		internal void Attach (Component component)
		{
			component.owner = this;
			components.Add (component);
			if (component is Transform)
				transform = (Transform)component;
		}

		public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c) && !c.destroyed); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return components.OfType<T> ().Where (c => !c.destroyed)
				.Concat (transform.children.SelectMany (child => child.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		/// <summary>Adds the components that RequireComponent asks for first, then wakes a scene object's behaviour.</summary>
		public Component AddComponent (Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (required.type) == null)
					AddComponent (required.type);
			Component component = (Component)Activator.CreateInstance (type, true);
			Attach (component);
			if (!IsAsset)
				Engine.Awake (component);
			return component;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		internal override bool IsDestroyed { get { return destroyed || owner.destroyed; } }

		public T GetComponent<T> () where T : Component { return owner.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return owner.GetComponentsInChildren<T> (); }

		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Light light { get { return GetComponent<Light> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();

		/// <summary>Runs the routine to its first yield at once; the frame loop resumes it.</summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine (routine);
			coroutines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		public void StopCoroutine (Coroutine routine) { routine.done = true; }
	}

	public sealed class Coroutine
	{
		readonly IEnumerator routine;
		int frame;
		double resumeAt;
		internal bool done;

		internal Coroutine (IEnumerator routine) { this.routine = routine; }

		/// <summary>null waits for the next frame, WaitForSeconds for that much scaled time.</summary>
		internal bool Ready { get { return !done && frame < Engine.frameCount && Time.now >= resumeAt - 1e-5; } }

		internal void Step ()
		{
			frame = Engine.frameCount;
			try {
				done = !routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				done = true;
			}
			// Only WaitForSeconds delays past the next frame here. Any other yielded value, a
			// nested coroutine included, resumes on the next frame, where Unity waits for a nested
			// coroutine to finish.
			WaitForSeconds wait = done ? null : routine.Current as WaitForSeconds;
			resumeAt = Time.now + (wait == null ? 0 : wait.seconds);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent (Type type) { this.type = type; }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			// World position and rotation are kept, but localScale is left as it was; Unity's
			// parent setter also adjusts the scale.
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParent (value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void SetParent (Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = value;
			if (value != null)
				value.children.Add (this);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation (Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation (Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 point)
		{
			point = localRotation * Vector3.Scale (localScale, point) + localPosition;
			return parentTransform == null ? point : parentTransform.TransformPoint (point);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			if (parentTransform != null)
				point = parentTransform.InverseTransformPoint (point);
			point = Quaternion.Inverse (localRotation) * (point - localPosition);
			return new Vector3 (point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
		}

		public void Rotate (Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler (eulerAngles.x, eulerAngles.y, eulerAngles.z); }
		public void Rotate (Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis (angle, axis); }

		/// <summary>
		/// This matches direct children by name only, while Unity's Find also follows paths of
		/// names separated by slashes.
		/// </summary>
		public Transform Find (string name) { return children.FirstOrDefault (child => child.name == name && child != null); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Here this equals localPosition, while Unity measures it from the anchor reference point
		/// rather than from the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}
}
