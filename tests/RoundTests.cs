/*
 * Follows a round beyond single moves: the intro, eating and vanishing corpses, full hunger ending
 * the round, hunger bars, camera, giblets and scenery. Most tests kill P2 through KillPlayer2,
 * walk P1 right onto the corpse and hold Player1GrabThrow. The AudioSource.played log and the
 * particle counts serve as evidence of each effect, and the log is cleared before the step under
 * test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using States = PlayerController.States;

public class RoundTests : ArenaTest
{
	[Fact]
	public void SubmitAtTheIntroSpawnsBothFighters ()
	{
		arena.Run (30);
		Assert.Null (P1);
		Vector3 introSpot = arena.cameraController.transform.position;

		arena.Run (1, "Submit");
		Assert.False (Game.IsIntro ());
		Assert.Equal (arena.game.respawn1.position, P1.transform.position);
		Assert.Equal (arena.game.respawn2.position, P2.transform.position);
		Assert.Equal (0, Game.getPlayer1Hunger () + Game.getPlayer2Hunger ());

		arena.Run (60);
		Assert.True (arena.titles.anchoredPosition.y < -500);
		Assert.True ((arena.cameraController.transform.position - introSpot).magnitude > 5);
	}

	[Fact]
	public void GrabbingNearACorpseEatsItBiteByBite ()
	{
		StartRound ();
		// Grabbing with no corpse in reach scores nothing.
		arena.Run (13, "Player1GrabThrow");
		Assert.Equal (0, Game.getPlayer1Hunger ());

		Corpse corpse = KillPlayer2 ();
		// Twenty frames of running and then thirty at rest bring P1 to the corpse before the grab.
		arena.Run (20, "Player1Horizontal=1");
		arena.Run (30);
		AudioSource.played.Clear ();
		arena.Run (1, "Player1GrabThrow");
		Assert.Equal (0.05f, Game.getPlayer1Hunger (), 3);
		Assert.Equal ("Feast", P1.animator.state);
		Assert.Contains ("Munch", AudioSource.played);
		Assert.Equal (300, ParticleSystem.emitted ["Blood"]);
		Assert.InRange (Object.FindObjectsOfType<Giblet> ().Length, 4, 6);

		arena.Run (10, "Player1GrabThrow");
		// Holding the grab ten more frames adds no bite yet; sixty more raise hunger to 0.25 and
		// use up the corpse.
		Assert.Equal (0.05f, Game.getPlayer1Hunger (), 3);
		arena.Run (60, "Player1GrabThrow");
		Assert.Equal (0.25f, Game.getPlayer1Hunger (), 3);
		Assert.True (corpse == null);
		Assert.Equal (500, ParticleSystem.emitted ["VanishSystem(Clone)"]);

		// The VanishSystem left by the eaten corpse removes itself within 240 frames.
		arena.Run (240);
		Assert.Empty (Object.FindObjectsOfType<VanishSystem> ());
	}

	[Fact]
	public void UneatenCorpseBlinksInItsLastSecondThenVanishes ()
	{
		StartRound ();
		Corpse corpse = KillPlayer2 ();
		Renderer body = corpse.GetComponentsInChildren<Renderer> ().Single ();
		// KillPlayer2 has already run 120 frames after the slash, so 200 more still show the body.
		// The loop then watches up to 60 frames for a hidden frame and stops once the corpse is
		// destroyed.
		arena.Run (200);
		Assert.True (body.enabled);

		bool blinked = false;
		for (int frame = 0; frame < 60 && corpse != null; frame++) {
			arena.Run (1);
			blinked |= !body.enabled;
		}
		Assert.True (blinked);
		Assert.True (corpse == null);
		Assert.Single (Object.FindObjectsOfType<VanishSystem> ());
	}

	[Fact]
	public void FullHungerEndsTheRoundAndSubmitStartsAnother ()
	{
		StartRound ();
		Corpse corpse = KillPlayer2 ();
		arena.Run (20, "Player1Horizontal=1");
		// Hunger is set just short of full, so that a bite during the held grab can fill it.
		Game.ScoreHungerPlayer1 (0.95f);
		arena.Run (30, "Player1GrabThrow");
		Assert.True (Game.isOver ());
		Assert.Equal (States.GAME_OVER, State (P1));

		arena.Run (240);
		Assert.Null (P2);
		Assert.True (arena.endPanel.anchoredPosition.y > -1);

		// The winner is kept before Submit, since P1 then names the newly spawned fighter.
		PlayerController winner = P1;
		arena.Run (1, "Submit");
		arena.Run (60);
		Assert.False (Game.isOver ());
		Assert.True (winner == null && corpse == null);
		Assert.Equal (new[] { States.GROUNDED, States.GROUNDED }, new[] { State (P1), State (P2) });
		Assert.Equal (arena.game.respawn1.position.x, P1.transform.position.x);
		Assert.Equal (0, Game.getPlayer1Hunger () + Game.getPlayer2Hunger ());
		Assert.True (arena.endPanel.anchoredPosition.y < -500);
	}

	[Fact]
	public void HungerBarTrailsTheHungerWithAHeartbeat ()
	{
		StartRound ();
		Game.ScoreHungerPlayer1 (0.5f);
		arena.Run (1);
		// One frame after hunger jumps to 0.5, the bar shows only 0.05 of it, while the heartbeat
		// and the bone kick react at once.
		Assert.Equal (0.05f, arena.meter1.Meter.transform.localScale.x, 4);
		Assert.Equal (1.1f, arena.meter1.audio.pitch, 4);
		Assert.Contains ("Heartbeat", AudioSource.played);
		Assert.NotEqual (1, arena.meter1.Bone.transform.localScale.x);

		arena.Run (60);
		AudioSource.played.Clear ();
		arena.Run (1);
		Assert.DoesNotContain ("Heartbeat", AudioSource.played);
		Assert.Equal (0.5f, arena.meter1.Meter.transform.localScale.x, 1);
		Assert.Equal (0, arena.meter2.Meter.transform.localScale.x);
	}

	[Fact]
	public void CameraFramesBothFightersThenTheOneLeft ()
	{
		StartRound ();
		arena.Run (120);
		Transform view = arena.cameraController.transform;
		Assert.Equal (5, view.position.x, 1);
		Assert.Equal (3, view.position.y, 1);
		float together = view.position.z;
		arena.Run (60, "Player1Horizontal=-1");
		arena.Run (120);
		Assert.True (view.position.z < together - 1);

		arena.cameraController.shakeAmount = 1;
		arena.cameraController.desiredZoom = 30;
		arena.Run (1);
		// A single frame eases both values: shake falls from 1 to 0.9, and the field of view
		// stands at 57 instead of jumping to the desired 30.
		Assert.Equal (0.9f, arena.cameraController.shakeAmount, 4);
		Assert.Equal (57, arena.cameraController.camera.fieldOfView, 3);

		Object.Destroy (P2.gameObject);
		arena.Run (120);
		// With P2 destroyed, the camera centres on P1 alone at z = -5.
		Assert.Equal (P1.transform.position.x, view.position.x, 1);
		Assert.Equal (-5, view.position.z, 1);
	}

	[Fact]
	public void GibletsClinkOnFastHitsAndAreRemoved ()
	{
		StartRound ();
		KillPlayer2 ();
		arena.Run (20, "Player1Horizontal=1");
		arena.Run (30);
		arena.Run (1, "Player1GrabThrow");
		AudioSource.played.Clear ();
		arena.Run (60);
		Assert.Contains ("Clink", AudioSource.played);

		// A giblet is placed by hand at height 0.105, and its short fall must make no Clink.
		GameObject slow = (GameObject)Object.Instantiate (P1.bloodSystem.GetComponent<Giblets> ().giblets [0], new Vector3 (0, 0.105f, 0), Quaternion.identity);
		slow.AddComponent<Giblet> ();
		AudioSource.played.Clear ();
		arena.Run (30);
		Assert.DoesNotContain ("Clink", AudioSource.played);

		arena.Run (200);
		Assert.Single (Object.FindObjectsOfType<Giblet> ());
	}

	[Fact]
	public void LightFlickersPropRocksAndBoneKickDecays ()
	{
		arena.Run (1);
		// Sixty samples, one per frame, must stay within 0.1 to 1.7 and vary, with more than 30
		// distinct values.
		float[] intensities = Enumerable.Range (0, 60).Select (i => { arena.Run (1); return arena.light.intensity; }).ToArray ();
		Assert.All (intensities, i => Assert.InRange (i, 0.1f, 1.7f));
		Assert.True (intensities.Distinct ().Count () > 30);
		// The prop's tilt, read in degrees from its right axis, follows 10 · sin(Time.time).
		Assert.Equal (Mathf.Sin (Time.time) * 10, System.Math.Atan2 (arena.prop.right.y, arena.prop.right.x) * 180 / System.Math.PI, 2);

		arena.meter1.Bone.Do ();
		arena.Run (1);
		// Bone.Do kicks the bone's x scale to 1.45 within a frame, and it eases back to 1 over 60
		// frames.
		Assert.Equal (1.45f, arena.meter1.Bone.transform.localScale.x, 3);
		arena.Run (60);
		Assert.Equal (1, arena.meter1.Bone.transform.localScale.x, 2);
	}
}
