/*
 * Holds round state as a singleton: each player's hunger, the Over flag, intro state and keyboard
 * mode, all read through static helpers. Update starts the round from the intro on Submit. After a
 * win, Submit clears every player and corpse, respawns both and zeroes hunger. The ScoreHunger
 * methods set Over once a meter reaches 1, which also cancels any pending delayed respawn.
 */
using LANMETRA.Core;
using UnityEngine;
using System.Collections;

public class Game : Singleton<Game> {

	public Transform respawn1;
	public Transform respawn2;

	public GameObject Player1Fab;
	public GameObject Player2Fab;

	public bool Over;
	public PlayerController winner;

	public bool keyBoardMode;

	public bool isIntro = true;
	public static bool IsIntro ()
	{
		return Instance.isIntro;
	}
	
	// Update is called once per frame
	public void Update () {
	
		// Space turns keyboard mode on and Escape turns it off; InputWrapperDelegate reads the
		// flag on every query.
		if(Input.GetKey(KeyCode.Space))
		{
			keyBoardMode = true;
		}
		if(Input.GetKey(KeyCode.Escape))
		{
			keyBoardMode = false;
		}

		if (IsIntro ()) {
			if (Input.GetButton ("Submit")) {
				isIntro = false;
				RespawnPlayer1 ();
				RespawnPlayer2 ();
				player1Hunger = 0;
				player2Hunger = 0;
			}
		}

		if (isOver()) {
			if (Input.GetButton ("Submit")) {
				PlayerController[] p = FindObjectsOfType<PlayerController> ();
				foreach (PlayerController pc in p) {
					Destroy (pc.gameObject);
				}

				Corpse[] cs = FindObjectsOfType<Corpse> ();
				foreach (Corpse c in cs) {
					Destroy (c.gameObject);
				}

				RespawnPlayer1 ();
				RespawnPlayer2 ();

				player1Hunger = 0;
				player2Hunger = 0;

				Over = false;
			}
		}
	}
	
	public IEnumerator DelayedRespawnPlayer1 ()
	{
		float timer = 0;
		// Counts scaled time, so a slowed time scale stretches the three-second wait; if the round
		// ends during the wait, the coroutine stops without spawning.
		while (timer < 3) {
			if(Over)
			{
				yield break;
			}

			timer += Time.deltaTime;
			yield return null;
		}

		if (!Over) {
			RespawnPlayer1 ();
		}
	}
	public IEnumerator DelayedRespawnPlayer2 ()
	{
		float timer = 0;
		while (timer < 3) {

			if (Over) {
				yield break;
			}

			timer += Time.deltaTime;
			yield return null;
		}
		
		if (!Over) {
			RespawnPlayer2 ();
		}
	}

	public static void RespawnPlayer1 ()
	{
		Instantiate (Instance.Player1Fab, Instance.respawn1.position, Quaternion.identity);
	}
	public static void RespawnPlayer2 ()
	{
		Instantiate (Instance.Player2Fab, Instance.respawn2.position, Quaternion.identity);
	}

	/// <summary>
	/// Starts the delay on the singleton, so the wait keeps running if the caller is destroyed.
	/// </summary>
	public static void PostRespawnPlayer1 ()
	{
		Instance.StartCoroutine (Instance.DelayedRespawnPlayer1 ());
	}
	public static void PostRespawnPlayer2 ()
	{
		Instance.StartCoroutine (Instance.DelayedRespawnPlayer2 ());
	}

	public float player1Hunger;
	public float player2Hunger;


	public static void ScoreHungerPlayer1 (float amount)
	{
		Instance.player1Hunger += amount;
		
		// For example, 0.9 plus a 0.2 bite gives 1.1, which ends the round; the stored value is
		// not clamped.
		if (Instance.player1Hunger >= 1.0f) {
			Instance.Over = true;
		}
	}
	public static void ScoreHungerPlayer2 (float amount)
	{
		Instance.player2Hunger += amount;
		
		if(Instance.player2Hunger >= 1.0f)
		{
			Instance.Over = true;
		}
	}
	public static void ResetPlayer1Score ()
	{
		Instance.player1Hunger = 0;
	}
	public static void ResetPlayer2Score ()
	{
		Instance.player2Hunger = 0;
	}

	public static float getPlayer1Hunger ()
	{
		return Instance.player1Hunger;
	}
	public static float getPlayer2Hunger ()
	{
		return Instance.player2Hunger;
	}

	public static bool isOver ()
	{
		return Instance.Over;
	}
}
