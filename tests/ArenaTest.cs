/*
 * Each test builds the arena as the example does and plays it with held inputs; the engine's state
 * is static, so the tests run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class ArenaTest
{
	protected readonly Arena arena = new Arena ();

	protected static PlayerController P1 { get { return Arena.Fighter (InputWrapperDelegate.Mode.PLAYER_1); } }
	protected static PlayerController P2 { get { return Arena.Fighter (InputWrapperDelegate.Mode.PLAYER_2); } }

	protected static PlayerController.States State (PlayerController fighter)
	{
		return (PlayerController.States)fighter.currentState;
	}

	protected void StartRound ()
	{
		arena.Run (1, "Submit");
		arena.Run (2);
	}

	/// <summary>Both fighters run at each other until P1 stands about 1.5 left of P2.</summary>
	protected void Meet ()
	{
		arena.Run (25, "Player1Horizontal=1", "Player2Horizontal=-1");
	}

	/// <summary>P1 slashes P2, and P2's body has become a corpse.</summary>
	protected Corpse KillPlayer2 ()
	{
		Meet ();
		arena.Run (2, "Player1Attack");
		arena.Run (120);
		return Object.FindObjectsOfType<Corpse> ().Single ();
	}
}
