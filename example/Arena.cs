/*
 * Does the Unity engine's part for the game: builds the arena scene the way the game's Unity scene
 * holds it, from the scripts' own classes with blank placeholder art (named clips, empty bones, no
 * meshes or sprites), and plays frames with the inputs held.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Arena resets the engine in its constructor, so only the newest one's scene stays live; the
/// fields keep the pieces that Status reads.
/// </summary>
public class Arena
{
	public readonly Game game;
	public readonly CameraController cameraController;
	public readonly Hungrometer meter1, meter2;
	public readonly RectTransform titles, endPanel;
	public readonly Text killText;
	public readonly Light light;
	public readonly Transform prop;

	public Arena ()
	{
		// This must come first. Reset empties the scene, the registered resources, the held input
		// and the recorded sounds and particles, and it sets time to 0 and time scale to 1, so
		// nothing from an earlier scene leaks into this one.
		Engine.Reset ();
		// A fixed seed makes UnityEngine.Random give the same draws on every run, so the same
		// input lines print the same statuses.
		UnityEngine.Random.seed = 1;

		// the stage: its top at the fighters' feet, from x = -8 to x = 18
		GameObject stage = Child ("Stage", null, 5, -5);
		// Centred at (5, -5), a 26 by 10 box spans x = 5 - 13 = -8 to 5 + 13 = 18 and y = -10 to
		// 0. The 2D box is for 2D bodies such as the fighters, and the 3D one is for 3D colliders
		// such as the giblets' spheres.
		stage.AddComponent<BoxCollider2D> ().size = new Vector2 (26, 10);
		stage.AddComponent<BoxCollider> ().size = new Vector3 (26, 10, 10);

		// the camera updates before Game spawns the fighters, who hand it their transforms in Start
		GameObject view = Child ("Main Camera", null, 0, 2);
		// Child leaves z at 0, so this moves the camera 10 back from the z = 0 plane the rest of
		// the scene uses, to (0, 2, -10).
		view.transform.position += Vector3.forward * -10;
		view.AddComponent<Camera> ();
		cameraController = view.AddComponent<CameraController> ();
		// Listing RectTransform makes this object's transform a RectTransform. Text is listed
		// before KillText, so it is already attached when KillText wakes.
		GameObject kill = new GameObject ("KillText", typeof (RectTransform), typeof (Text), typeof (KillText));
		cameraController.killText = kill.GetComponent<KillText> ();
		killText = kill.GetComponent<Text> ();

		// AddComponent wakes Game at once, but its Start waits for the first Engine.Step, so the
		// respawn points and prefabs set below are in place before it uses them.
		game = new GameObject ("Game").AddComponent<Game> ();
		// The respawn points sit at x = 2 and x = 8, one unit above the stage top.
		game.respawn1 = Child ("respawn1", null, 2, 1).transform;
		game.respawn2 = Child ("respawn2", null, 8, 1).transform;
		// These are prefab assets, which never wake or update and which FindObjectsOfType skips,
		// so only copies made from them take part in the scene.
		game.Player1Fab = FighterFab ("Player1", InputWrapperDelegate.Mode.PLAYER_1);
		game.Player2Fab = FighterFab ("Player2", InputWrapperDelegate.Mode.PLAYER_2);
		// All four input components share one object and wake in the listed order.
		new GameObject ("Input", typeof (PlayerOneInput), typeof (PlayerTwoInput), typeof (KeyboardInput), typeof (Inputleton));
		new GameObject ("Soundtrack", typeof (Soundtrack));

		meter1 = Meter ("Hungrometer1", Hungrometer.Mode.PLAYER_1);
		meter2 = Meter ("Hungrometer2", Hungrometer.Mode.PLAYER_2);
		// The cast holds because listing RectTransform gives the object a RectTransform as its
		// transform; the same goes for endPanel below.
		titles = (RectTransform)new GameObject ("Titles", typeof (RectTransform), typeof (Titles)).transform;
		endPanel = (RectTransform)new GameObject ("EndGame", typeof (RectTransform), typeof (EndGame)).transform;

		// It is placed at y = -30, 20 below the stage's bottom edge at y = -10. The 2 by 1 trigger
		// box is added before Sherk, so it exists when Sherk wakes.
		GameObject creature = Child ("Sherk", null, 5, -30);
		BoxCollider2D mouth = creature.AddComponent<BoxCollider2D> ();
		mouth.size = new Vector2 (2, 1);
		mouth.isTrigger = true;
		Sherk sherk = creature.AddComponent<Sherk> ();
		sherk.KillSound = new AudioClip ("SherkBite");
		sherk.SplashSystem = Child ("Splash", creature.transform, 0, 0).AddComponent<ParticleSystem> ();

		light = new GameObject ("Light", typeof (Light), typeof (FlickerLight)).GetComponent<Light> ();
		prop = new GameObject ("Palm", typeof (Wiggle)).transform;

		// Slash, VanishSystem and the two ragdolls are prefabs registered under their names, so
		// Resources.Load returns them; as prefabs they never wake or update themselves.
		GameObject slash = Prefab ("Slash");
		slash.AddComponent<SpriteRenderer> ();
		BoxCollider2D killzone = slash.AddComponent<BoxCollider2D> ();
		killzone.size = new Vector2 (3, 2);
		killzone.isTrigger = true;
		slash.AddComponent<Slash> ();
		Resources.Register ("Slash", slash);
		Resources.Register ("VanishSystem", Prefab ("VanishSystem", typeof (ParticleSystem), typeof (VanishSystem)));
		Resources.Register ("Heartbeat", new AudioClip ("Heartbeat"));
		Resources.Register ("BillyZaneDoll", Ragdoll ("BillyZaneDoll"));
		Resources.Register ("FreddyPolishDoll", Ragdoll ("FreddyPolishDoll"));
	}

	/// <summary>
	/// isPrefab is set in the initializer, before any component is added, so AddComponent sees an
	/// asset and wakes none of the components.
	/// </summary>
	static GameObject Prefab (string name, params Type[] types)
	{
		GameObject prefab = new GameObject (name) { isPrefab = true };
		foreach (Type type in types)
			prefab.AddComponent (type);
		return prefab;
	}

	/// <summary>A new object under that parent, placed before it gets components, so a prefab's children never wake.</summary>
	static GameObject Child (string name, Transform parent, float x, float y)
	{
		GameObject child = new GameObject (name);
		// The parent is set while the local position is still zero, and the local position is then
		// overwritten, so (x, y) is relative to the parent. For example, Sand at (0, -1) stays one
		// unit below its fighter wherever that fighter is.
		child.transform.parent = parent;
		child.transform.localPosition = new Vector3 (x, y, 0);
		return child;
	}

	/// <summary>
	/// Each call makes new clips, one per name and named after it; playing one records that name.
	/// </summary>
	static AudioClip[] Clips (params string[] names)
	{
		return names.Select (n => new AudioClip (n)).ToArray ();
	}

	static GameObject FighterFab (string name, InputWrapperDelegate.Mode mode)
	{
		// Both fighters get the same body, box, tuning and sounds below; only the name and the
		// mode differ.
		GameObject prefab = Prefab (name, typeof (Rigidbody2D), typeof (BoxCollider2D), typeof (AudioSource));
		// fixedAngle keeps the body from rotating.
		prefab.GetComponent<Rigidbody2D> ().fixedAngle = true;
		// A 1 by 2 box centred on the root puts the feet at y = -1, which is where Sand and
		// Skeleton sit.
		prefab.GetComponent<BoxCollider2D> ().size = new Vector2 (1, 2);
		PlayerController fighter = prefab.AddComponent<PlayerController> ();
		fighter.player = mode;
		fighter.Acceleration = 180;
		fighter.Drag = 1.5f;
		fighter.MaxSpeed = 8;
		fighter.JumpForce = 7;
		fighter.dashSpeed = 20;
		fighter.animator = prefab.AddComponent<Animator> ();
		fighter.KillSounds = Clips ("Kill");
		fighter.SwordSounds = Clips ("Sword");
		fighter.steps = Clips ("Step");
		fighter.jumpSounds = Clips ("Jump");
		fighter.munchSound = new AudioClip ("Munch");
		fighter.wooshSound = new AudioClip ("Woosh");
		fighter.blockSound = new AudioClip ("Block");
		fighter.staggerSound = new AudioClip ("Stagger");
		fighter.sandSystem = Child ("Sand", prefab.transform, 0, -1).AddComponent<ParticleSystem> ();
		GameObject blood = Child ("Blood", prefab.transform, 0, 0);
		fighter.bloodSystem = blood.AddComponent<ParticleSystem> ();
		// Each giblet is a prefab of its own, with a clink clip and a sphere of radius 0.1.
		blood.AddComponent<Giblets> ().giblets = new[] { Giblet ("Rib"), Giblet ("Eye") };
		fighter.skooskalskeleton = Child ("Skeleton", prefab.transform, 0, -1).transform;
		Bones (fighter.skooskalskeleton, 0);
		return prefab;
	}

	static GameObject Giblet (string name)
	{
		GameObject prefab = Prefab (name);
		prefab.AddComponent<Clinker> ().clinks = Clips ("Clink");
		prefab.AddComponent<SphereCollider> ().radius = 0.1f;
		return prefab;
	}

	static GameObject Ragdoll (string name)
	{
		GameObject prefab = Prefab (name, typeof (SkinnedMeshRenderer));
		// A lean of 0.3 tilts the bone chain; the fighters' skeletons use 0.
		Bones (prefab.transform, 0.3f);
		return prefab;
	}

	/// <summary>
	/// Builds Reference, Hips, Spine and Head, each a child of the one before. With lean 0.3, the
	/// hips sit at (0.3, 1), the spine at (0.6, 1.5) and the head at (0.9, 2) from the reference.
	/// </summary>
	static void Bones (Transform parent, float lean)
	{
		Transform reference = Child ("Character5_Reference", parent, 0, 0).transform;
		Transform hips = Child ("Hips", reference, lean, 1).transform;
		Child ("Head", Child ("Spine", hips, lean, 0.5f).transform, lean, 0.5f);
	}

	static Hungrometer Meter (string name, Hungrometer.Mode mode)
	{
		// AudioSource is listed before Hungrometer, so it is attached when Hungrometer wakes;
		// Status reads the Meter image's x scale as the bar.
		Hungrometer meter = new GameObject (name, typeof (AudioSource), typeof (Hungrometer)).GetComponent<Hungrometer> ();
		meter.mode = mode;
		meter.Meter = Child ("Meter", meter.transform, 0, 0).AddComponent<Image> ();
		meter.Bone = Child ("Bone", meter.transform, 0, 0).AddComponent<Rumble> ();
		return meter;
	}

	public static PlayerController Fighter (InputWrapperDelegate.Mode mode)
	{
		// Only live, non-asset fighters are searched, and the first match wins. This gives null
		// before Game has spawned the fighters, or once no fighter of that mode is left.
		return UnityEngine.Object.FindObjectsOfType<PlayerController> ().FirstOrDefault (p => p.player == mode);
	}

	/// <summary>Holds the inputs for that many frames: NAME holds a button or key, NAME=VALUE an axis.</summary>
	public void Run (int frames, params string[] inputs)
	{
		// Clearing first means anything not named in this call reads 0 or false, and the named
		// inputs stay held through every frame of the run.
		Input.Clear ();
		foreach (string input in inputs) {
			string[] parts = input.Split ('=');
			// A bare NAME reads 1, while NAME=VALUE parses VALUE in the invariant culture, so
			// Horizontal=-0.5 reads -0.5 on any machine. NAME= makes float.Parse throw
			// FormatException, which Program catches.
			Input.Set (parts [0], parts.Length > 1 ? float.Parse (parts [1], CultureInfo.InvariantCulture) : 1);
		}
		// frames = 0 sets the inputs but runs no frame.
		for (int i = 0; i < frames; i++)
			Engine.Step ();
	}

	/// <summary>What a player would see, and the sounds and particles since the last status.</summary>
	public string Status ()
	{
		StringBuilder status = new StringBuilder ();
		status.AppendFormat (CultureInfo.InvariantCulture, "time {0:F2}  intro {1}  round over {2}  keyboard {3}  time scale {4:F2}\n",
			Time.time, Game.IsIntro (), Game.isOver (), game.keyBoardMode, Time.timeScale);
		foreach (Hungrometer meter in new[] { meter1, meter2 }) {
			// The meter's mode is cast by value to the fighter's mode to find that meter's
			// fighter.
			PlayerController fighter = Fighter ((InputWrapperDelegate.Mode)meter.mode);
			// A negative right.x means the fighter's right vector points left, so it is shown as
			// facing left.
			status.AppendFormat (CultureInfo.InvariantCulture, "{0}: {1}  hunger {2:F2}  bar {3:F2}\n", meter.mode, fighter == null ? "none" :
				string.Format ("{0} {1} at {2} facing {3}", fighter.currentState, fighter.animator.state, (Vector2)fighter.transform.position, fighter.transform.right.x < 0 ? "left" : "right"),
				meter.mode == Hungrometer.Mode.PLAYER_1 ? Game.getPlayer1Hunger () : Game.getPlayer2Hunger (), meter.Meter.transform.localScale.x);
		}
		// A corpse is shown as blinking while any renderer under it is disabled.
		status.AppendFormat ("corpses: {0}  giblets {1}\n", string.Join (", ", UnityEngine.Object.FindObjectsOfType<Corpse> ().Select (c =>
			(Vector2)c.transform.position + (c.GetComponentsInChildren<Renderer> ().All (r => r.enabled) ? "" : " blinking"))),
			UnityEngine.Object.FindObjectsOfType<Giblet> ().Length);
		status.AppendFormat (CultureInfo.InvariantCulture, "camera {0} field of view {1:F1}  kill text \"{2}\" at {3:F0}  titles at {4:F0}  end panel at {5:F0}\n",
			cameraController.transform.position, cameraController.camera.fieldOfView, killText.text, killText.transform.position.y, titles.anchoredPosition.y, endPanel.anchoredPosition.y);
		// Atan2 of the palm's right vector gives its tilt: right = (1, 0) gives 0 degrees and (0,
		// 1) gives 90.
		status.AppendFormat (CultureInfo.InvariantCulture, "light {0:F2}  palm at {1:F1} degrees\n", light.intensity, Math.Atan2 (prop.right.y, prop.right.x) * 180 / Math.PI);
		status.AppendFormat ("sounds: {0}\nparticles: {1}\n", string.Join (", ", AudioSource.played), string.Join (", ", ParticleSystem.emitted.Select (e => e.Key + " " + e.Value)));
		// Both records are emptied after reading, so the next status lists only what happened
		// since this one.
		AudioSource.played.Clear ();
		ParticleSystem.emitted.Clear ();
		return status.ToString ();
	}
}
