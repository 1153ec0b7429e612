/*
 * Plays rounds with held inputs and checks each fighter's moves by the states, animations, sounds,
 * camera values and velocities they leave behind. Each test calls StartRound first. P1 and P2 are
 * looked up again on every read, so a fighter saved in a local still points at the old object
 * after it dies. The theories rerun one scenario across frame rates, stick directions or guard
 * sides.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using States = PlayerController.States;

public class FighterTests : ArenaTest
{
	[Fact]
	public void PadsAndKeyboardModeRouteEachFightersInput ()
	{
		StartRound ();
		string[] sticks = { "Player1Horizontal=0.5", "Player2Horizontal=-0.5", "KeyboardHorizontal=0.25" };
		// With Space held, P1 reads the keyboard axis (0.25) and P2 takes the Player1 stick's 0.5;
		// holding Escape gives each fighter its own pad again.
		arena.Run (1, sticks);
		Assert.Equal (new[] { 0.5f, -0.5f }, new[] { P1.input.getHorizontal (), P2.input.getHorizontal () });

		arena.Run (1, sticks.Append ("Space").ToArray ());
		Assert.Equal (new[] { 0.25f, 0.5f }, new[] { P1.input.getHorizontal (), P2.input.getHorizontal () });

		arena.Run (1, sticks.Append ("Escape").ToArray ());
		Assert.Equal (new[] { 0.5f, -0.5f }, new[] { P1.input.getHorizontal (), P2.input.getHorizontal () });
	}

	[Fact]
	public void KeyboardDashesOnASecondTapWithinATimeoutAndGrabsOnDown ()
	{
		StartRound ();
		arena.Run (1, "Space");
		arena.Run (2, "KeyboardHorizontal=-1");
		arena.Run (30);
		// This second left tap starts 32 frames after the first, too late to count as a double
		// tap, so P1 does not dash.
		arena.Run (2, "KeyboardHorizontal=-1");
		Assert.NotEqual (States.DASHING, State (P1));

		arena.Run (2);
		// After two idle frames this tap falls inside the timeout and starts a dash.
		arena.Run (2, "KeyboardHorizontal=-1");
		Assert.Equal (States.DASHING, State (P1));

		arena.Run (1, "KeyboardVertical=-1");
		Assert.True (P1.input.isGrab ());
	}

	[Fact]
	public void RunsJumpsAndLands ()
	{
		StartRound ();
		arena.Run (30, "Player1Horizontal=-1");
		Assert.True (P1.transform.position.x < 1);
		Assert.Equal ("Run", P1.animator.state);
		Assert.True (P1.transform.right.x < 0);
		Assert.Contains ("Step", AudioSource.played);

		arena.Run (1, "Player1Jump");
		Assert.Equal (States.FALLING, State (P1));
		Assert.Contains ("Jump", AudioSource.played);
		arena.Run (20);
		Assert.True (P1.transform.position.y > 2);

		arena.Run (150);
		Assert.Equal (States.GROUNDED, State (P1));
		Assert.Equal (1, P1.transform.position.y, 2);
	}

	[Fact]
	public void DashesOnceInTheAirAndSlashesWhenAttackIsPressed ()
	{
		StartRound ();
		arena.Run (1, "Player1DashRight");
		Assert.Equal (States.DASHING, State (P1));
		Assert.Equal ("Dash", P1.animator.state);
		Assert.Contains ("Woosh", AudioSource.played);
		arena.Run (30);
		// NotEqual with precision 1 fails only when x rounds to 2.0, so any x in [1.95, 2.05)
		// would fail the test.
		Assert.NotEqual (2, P1.transform.position.x, 1);

		arena.Run (1, "Player1Jump");
		arena.Run (1, "Player1DashRight");
		Assert.Equal (States.DASHING, State (P1));
		arena.Run (25);
		// A second dash before landing is refused, and P1 stays FALLING.
		arena.Run (1, "Player1DashRight");
		Assert.Equal (States.FALLING, State (P1));

		// The 90 frames let P1 land, after which a dash followed by an attack ends in a slash.
		arena.Run (90);
		arena.Run (1, "Player1DashRight");
		arena.Run (1, "Player1Attack");
		arena.Run (20);
		Assert.Equal (States.SLASHING, State (P1));
	}

	/// <summary>At 200 frames a second the slash fades out before the zoom's half second ends.</summary>
	[Theory]
	[InlineData (60)]
	[InlineData (200)]
	public void SlashShakesAndZoomsTheCameraAndSparesItsOwner (int framesPerSecond)
	{
		StartRound ();
		// The frame time is set after StartRound, so only the slash and the half second after it
		// run at the tested rate.
		Engine.FrameTime = 1f / framesPerSecond;
		arena.Run (1, "Player1Attack");
		arena.Run (1);
		Assert.Equal (States.SLASHING, State (P1));
		Assert.Equal (30, arena.cameraController.desiredZoom);
		Assert.True (arena.cameraController.shakeAmount > 0.08f);

		// framesPerSecond / 2 frames make half a second at either rate: 30 frames at 60, 100 at
		// 200.
		arena.Run (framesPerSecond / 2);
		Assert.Equal (60, arena.cameraController.desiredZoom);
		Assert.NotEqual (States.DEAD, State (P1));
	}

	[Theory]
	[InlineData (1, 0, false, Direction.UP)]
	[InlineData (-1, 0, false, Direction.RIGHT)]
	[InlineData (-1, 0, true, Direction.DOWN)]
	[InlineData (0, -1, false, Direction.LEFT)]
	public void SlashIsAimedByTheStick (float vertical, float horizontal, bool inTheAir, Direction aim)
	{
		StartRound ();
		// In the air case Player1Jump is held for 10 frames first. A downward stick then aims
		// DOWN, while the same stick on the ground gives RIGHT.
		if (inTheAir)
			arena.Run (10, "Player1Jump");
		arena.Run (1, "Player1Attack", "Player1Vertical=" + vertical, "Player1Horizontal=" + horizontal);
		Assert.Equal (aim, Object.FindObjectsOfType<Slash> ().Single ().direction);
	}

	[Fact]
	public void SlashKillsTheOtherFighter ()
	{
		StartRound ();
		PlayerController victim = P2;
		// Hunger is raised first, so that the kill's reset to 0 can be seen.
		Game.ScoreHungerPlayer2 (0.2f);
		Meet ();
		// The y offset of the skeleton's last transform, taken before the kill, must match the
		// ragdoll's to three decimals, so the ragdoll starts in the fighter's pose.
		Vector3 head = victim.skooskalskeleton.Find ("Character5_Reference").GetComponentsInChildren<Transform> ().Last ().position - victim.transform.position;
		arena.Run (2, "Player1Attack");

		Assert.Equal (States.DEAD, State (victim));
		Assert.Equal (0, Game.getPlayer2Hunger ());
		Assert.Equal (0.3f, Time.timeScale);
		Assert.Equal (100, arena.cameraController.desiredZoom);
		Assert.NotEqual ("", arena.killText.text);
		Assert.True (victim.bloodSystem.enableEmission);
		Transform ragdoll = victim.transform.Find ("FreddyPolishDoll(Clone)").Find ("Character5_Reference");
		Assert.Equal (head.y, (ragdoll.GetComponentsInChildren<Transform> ().Last ().position - victim.transform.position).y, 3);

		arena.Run (120);
		Assert.Equal (1, Time.timeScale);
		// victim == null uses the destroyed-object equality: the component is gone, while its
		// gameObject stays and now carries a Corpse.
		Assert.True (victim == null);
		Assert.NotNull (victim.gameObject.GetComponent<Corpse> ());
		arena.Run (190);
		Assert.NotNull (P2);
	}

	[Theory]
	[InlineData ("Player2Horizontal=-1", "Block", true)]
	[InlineData ("Player2Vertical=1", "BlockUp", false)]
	public void GuardOnTheSlashedSideStaggersTheAttacker (string guard, string animation, bool defenderLives)
	{
		StartRound ();
		Meet ();
		PlayerController attacker = P1, defender = P2;
		// P2 stands right of P1, so Player2Horizontal=-1 guards toward the slash. Guarding up
		// leaves the level slash unblocked, and P2 dies.
		arena.Run (1, "Player2Block", guard);
		Assert.Equal (animation, defender.animator.state);
		arena.Run (2, "Player1Attack", "Player2Block", guard);

		Assert.Equal (defenderLives, State (defender) != States.DEAD);
		Assert.Equal (defenderLives, State (attacker) == States.STAGGERED);
		Assert.Equal (defenderLives, AudioSource.played.Contains ("Stagger"));
		if (defenderLives) {
			// A blocked slash knocks the attacker back to the left, and the stagger wears off
			// within 61 frames.
			Assert.True (attacker.rigidbody2D.velocity.x < 0);
			arena.Run (61);
			Assert.NotEqual (States.STAGGERED, State (attacker));
		}
	}

	[Fact]
	public void SeaCreatureKillsAFighterOffTheStage ()
	{
		StartRound ();
		PlayerController swimmer = P1;
		arena.Run (180, "Player1Horizontal=1");
		// After 180 frames of running right, P1 is past x = 18, off the stage, while P2 stays
		// grounded and untouched.
		Assert.True (swimmer.transform.position.x > 18);

		arena.Run (150);
		Assert.Equal (States.DEAD, State (swimmer));
		Assert.True (swimmer.rigidbody2D.velocity.y > 10);
		Assert.Contains ("SherkBite", AudioSource.played);
		Assert.Equal (150, ParticleSystem.emitted ["Splash"]);
		Assert.Equal (States.GROUNDED, State (P2));
	}
}
