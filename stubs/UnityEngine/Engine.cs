// Stand-in for the Unity engine (the host, not rebuilt): the frame loop that the host runs one frame
// at a time, with Time, Input, Screen, Resources and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Host side: runs frames and holds the scene.</summary>
	public static class Engine
	{
		/// <summary>Seconds a frame lasts at time scale 1; 1/60 after Reset.</summary>
		public static float FrameTime = 1f / 60;
		internal static int frameCount;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Object> pending = new List<Object> ();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo> ();

		/// <summary>Empties the scene and the engine's state, for a new scene.</summary>
		public static void Reset ()
		{
			foreach (GameObject gameObject in objects) {
				gameObject.destroyed = true;
				gameObject.components.ForEach (c => c.destroyed = true);
			}
			objects.Clear ();
			pending.Clear ();
			Physics.touching.Clear ();
			Resources.assets.Clear ();
			Input.Clear ();
			AudioSource.played.Clear ();
			ParticleSystem.emitted.Clear ();
			frameCount = 0;
			FrameTime = 1f / 60;
			Time.now = 0;
			Time.timeScale = 1;
		}

		/// <summary>One frame: Start, physics, Update, coroutines, then the destroys.</summary>
		public static void Step ()
		{
			frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ().Where (b => !b.started).ToList ()) {
				behaviour.started = true;
				IEnumerator routine = Call (behaviour, "Start") as IEnumerator;
				if (routine != null && behaviour != null)
					behaviour.StartCoroutine (routine);
			}
			Physics.Simulate (Time.deltaTime);
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ().Where (b => b.started).ToList ())
				if (behaviour != null)
					Call (behaviour, "Update");
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ().ToList ()) {
				foreach (Coroutine coroutine in behaviour.coroutines.ToList ())
					if (behaviour != null && coroutine.Ready)
						coroutine.Step ();
				behaviour.coroutines.RemoveAll (c => c.done);
			}
			while (pending.Count > 0) {
				Object obj = pending [0];
				pending.RemoveAt (0);
				DestroyNow (obj);
			}
		}

		internal static IEnumerable<T> Live<T> () where T : Component
		{
			return objects.Where (o => !o.destroyed && !o.IsAsset).SelectMany (o => o.components.OfType<T> ()).Where (c => !c.destroyed);
		}

		/// <summary>
		/// Calls a message such as Update by name, private ones and those of base classes included; as in
		/// Unity, an exception is logged and the frame goes on.
		/// </summary>
		internal static object Call (Component target, string message, params object[] args)
		{
			string key = target.GetType ().FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue (key, out method)) {
				for (Type type = target.GetType (); method == null && type != typeof (MonoBehaviour) && type != null; type = type.BaseType)
					method = type.GetMethod (message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages [key] = method;
			}
			try {
				return method == null ? null : method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Debug.LogException (e);
				return null;
			}
		}

		internal static void Send (GameObject gameObject, string message, object arg)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour> ().ToList ())
				if (behaviour != null)
					Call (behaviour, message, arg);
		}

		internal static void Awake (Component component)
		{
			if (component is MonoBehaviour)
				Call (component, "Awake");
		}

		internal static void Destroy (Object obj)
		{
			if (obj != null && !pending.Contains (obj))
				pending.Add (obj);
		}

		internal static void DestroyNow (Object obj)
		{
			// Destroying a Transform is silently skipped here, where Unity logs an error and
			// leaves it.
			if (obj == null || obj is Transform)
				return;
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) {
				foreach (Transform child in gameObject.transform.children.ToList ())
					DestroyNow (child.gameObject);
				foreach (Component component in gameObject.components.ToList ())
					DestroyNow (component);
				gameObject.transform.SetParent (null);
				gameObject.destroyed = true;
				objects.Remove (gameObject);
				return;
			}
			Component destroyedComponent = (Component)obj;
			if (!destroyedComponent.gameObject.IsAsset)
				Call (destroyedComponent, "OnDestroy");
			destroyedComponent.destroyed = true;
			destroyedComponent.gameObject.components.Remove (destroyedComponent);
		}

		/// <summary>
		/// Copies an object with its children and components; public fields are copied, and those that
		/// point inside the original point at the copies.
		/// </summary>
		internal static GameObject Clone (GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject root = CloneTree (original, null, map);
			root.name = original.name + "(Clone)";
			// Only public fields are copied here. Unity copies serialized fields instead, which
			// include private fields marked SerializeField and leave out public ones it cannot
			// serialize; Unity also remaps references inside lists, while Remap here handles only
			// single objects and arrays.
			foreach (KeyValuePair<Object, Object> pair in map.Where (p => p.Key is Component))
				foreach (FieldInfo field in pair.Key.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
					field.SetValue (pair.Value, Remap (field.GetValue (pair.Key), map));
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			foreach (Component component in map.Values.OfType<MonoBehaviour> ().ToList ())
				Awake (component);
			return root;
		}

		static GameObject CloneTree (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (original.name, (Transform)Activator.CreateInstance (original.transform.GetType ()));
			copy.transform.SetParent (parent);
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component component in original.components.Where (c => !(c is Transform))) {
				Component clone = (Component)Activator.CreateInstance (component.GetType (), true);
				copy.Attach (clone);
				map [component] = clone;
			}
			foreach (Transform child in original.transform.children)
				CloneTree (child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			Object[] array = value as Object[];
			if (obj != null && map.ContainsKey (obj))
				return map [obj];
			if (array == null)
				return value;
			array = (Object[])array.Clone ();
			for (int i = 0; i < array.Length; i++)
				array [i] = (Object)Remap (array [i], map);
			return array;
		}
	}

	public static class Time
	{
		internal static double now;

		/// <summary>
		/// Every frame here lasts exactly Engine.FrameTime times timeScale, 1/60 of a second at
		/// scale 1, whatever the real time; Unity measures the real frame time.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float time { get { return (float)now; } }
	}

	public enum KeyCode
	{
		Space,
		Escape
	}

	/// <summary>Stands in for keyboard and pads: the host sets what each button, axis or key reads.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> values = new Dictionary<string, float> ();

		public static void Set (string name, float value) { values [name] = value; }
		public static void Clear () { values.Clear (); }

		/// <summary>
		/// A name that was never set reads 0 here, where Unity throws for an axis not defined in
		/// its input settings.
		/// </summary>
		public static float GetAxis (string name)
		{
			float value;
			return values.TryGetValue (name, out value) ? value : 0;
		}

		public static bool GetButton (string name) { return GetAxis (name) != 0; }
		public static bool GetKey (KeyCode key) { return GetButton (key.ToString ()); }
	}

	public static class Screen
	{
		/// <summary>
		/// This is a fixed 600 here, while Unity reports the current window height.
		/// </summary>
		public static int height = 600;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		/// <summary>Host side: what Load returns under that name.</summary>
		public static void Register (string name, Object asset) { assets [name] = asset; }

		/// <summary>
		/// Only assets given to Register can be loaded here; a missing name gives null, as in
		/// Unity.
		/// </summary>
		public static Object Load (string name)
		{
			Object asset;
			return assets.TryGetValue (name, out asset) ? asset : null;
		}

		public static T Load<T> (string name) where T : Object { return Load (name) as T; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogException (Exception exception) { Console.Error.WriteLine (exception.GetType ().Name + ": " + exception.Message + " (" + exception.StackTrace.Split ('\n') [0].Trim () + ")"); }

		/// <summary>Draws nothing: there is no renderer.</summary>
		public static void DrawRay (Vector3 start, Vector3 direction) { }
	}
}
