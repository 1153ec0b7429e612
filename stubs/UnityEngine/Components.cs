// Stand-in for the Unity engine (the host, not rebuilt): sound, particles, animation, camera, light and
// renderers keep records of what they were told, in place of playing or drawing it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		/// <summary>Host side: the name of every clip played, in order.</summary>
		public static readonly List<string> played = new List<string> ();

		public float pitch = 1;

		public void PlayOneShot (AudioClip clip)
		{
			if (clip != null)
				played.Add (clip.name);
		}
	}

	public class ParticleSystem : Component
	{
		/// <summary>Host side: the particles emitted, by the emitting object's name.</summary>
		public static readonly Dictionary<string, int> emitted = new Dictionary<string, int> ();

		public bool enableEmission = true;

		public void Emit (int count)
		{
			int before;
			emitted.TryGetValue (name, out before);
			emitted [name] = before + count;
		}
	}

	public class Animator : Component
	{
		/// <summary>Host side: the state it was last told to play.</summary>
		public string state;
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();

		public void Play (string stateName) { state = stateName; }
		public void CrossFade (string stateName, float duration) { state = stateName; }
		public void SetFloat (string parameter, float value) { floats [parameter] = value; }
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;

		public static Camera main { get { return Engine.Live<Camera> ().FirstOrDefault (); } }
	}

	public class Light : Component
	{
		public float intensity = 1;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
	}

	public class Text : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
