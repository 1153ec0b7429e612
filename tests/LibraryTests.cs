/*
 * Checks that a second Game component destroys itself while the first stays the singleton, and
 * that FSMDelegate's OnDone callback waits for the frame's end after Destroy.
 */
using LANMETRA.Core;
using UnityEngine;
using Xunit;

public class LibraryTests : ArenaTest
{
	[Fact]
	public void ALaterSingletonDestroysItsOwnComponent ()
	{
		Game first = Game.Instance;
		GameObject second = new GameObject ("Game", typeof (Game));

		Assert.Same (first, Game.Instance);
		Assert.True (second.GetComponent<Game> () == null);
	}

	[Fact]
	public void FSMDelegateCallsBackWhenDestroyedAtTheFramesEnd ()
	{
		bool done = false;
		FSMDelegate fsmDelegate = new GameObject ("Delegate").AddComponent<FSMDelegate> ();
		fsmDelegate.OnDone (() => done = true);

		Object.Destroy (fsmDelegate);
		Assert.False (done);
		arena.Run (1);
		Assert.True (done);
	}
}
