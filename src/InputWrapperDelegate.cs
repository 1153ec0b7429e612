/*
 * Routes each input query for one fighter to a static input source chosen by its mode and by
 * Game's keyboard flag. The flag is checked on every call, so switching takes effect on the next
 * query. In keyboard mode player 1 reads KeyboardInput and player 2 reads PlayerOneInput;
 * otherwise player 1 reads PlayerOneInput and player 2 reads PlayerTwoInput.
 */
using UnityEngine;
using LANMETRA.Core;

/// <summary>
/// This class allows for runtime input switching or just c# organisation /
/// encapsulation. 
/// Has two options which can be switched based on the Mode of the
/// Wrapper
/// </summary>	
public class InputWrapperDelegate
{
	public enum Mode
	{
		PLAYER_1,
		PLAYER_2
	}

	public Mode mode;


	/// <summary>
	/// The mode is set at construction, but the field is public, so it can be reassigned later.
	/// </summary>
	public InputWrapperDelegate (Mode mode)
	{
		this.mode = mode;
	}

	/// <summary>
	/// Needs Game.Instance to exist, since the keyboard flag is read before any input source.
	/// </summary>
	public bool isAttacking ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.isAttacking ();
			}
			return PlayerOneInput.isAttacking ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.isAttacking ();
			}
			return PlayerTwoInput.isAttacking ();
		}
		// Only reached if mode holds a value outside the enum, such as a cast integer; then no
		// attack is reported.
		return false;
	}



	public bool isDashLeft ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.isDashLeft ();
			}
			return PlayerOneInput.isDashLeft ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.isDashLeft ();
			}
			return PlayerTwoInput.isDashLeft ();
		}
		return false;
	}
	
	public bool isDashRight ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.isDashRight ();
			}
			return PlayerOneInput.isDashRight ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.isDashRight ();
			}
			return PlayerTwoInput.isDashRight ();
		}
		return false;
	}
	
	/// <summary>
	/// Returns whatever the chosen source reports; this class adds no press or hold logic of its
	/// own.
	/// </summary>
	public bool isJump ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.isJump ();
			}
			return PlayerOneInput.isJump ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.isJump ();
			}
			return PlayerTwoInput.isJump ();
		}

		return false;
	}
	
	public bool isGrab ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.isGrab ();
			}
			return PlayerOneInput.isGrab ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.isGrab ();
			}
			return PlayerTwoInput.isGrab ();
		}
		return false;
	}

	public bool isThrow ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.isThrow ();
			}
			return PlayerOneInput.isThrow ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.isThrow ();
			}
			return PlayerTwoInput.isThrow ();
		}
		return false;
	}
	
	/// <summary>
	/// Maps to each source's isBlock method, using the same routing as the other queries.
	/// </summary>
	public bool isBlocking ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.isBlock();
			}
			return PlayerOneInput.isBlock ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.isBlock();
			}
			return PlayerTwoInput.isBlock ();
		}
		return false;
	}

	/// <summary>
	/// Axis queries use the same routing, falling back to 0 for an out-of-range mode.
	/// </summary>
	public float getHorizontal ()
	{		
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.getHorizontal();
			}
			return PlayerOneInput.getHorizontal ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.getHorizontal();
			}
			return PlayerTwoInput.getHorizontal ();
		}
		return 0;
	}
	
	public float getVertical ()
	{
		switch (mode) {
		case Mode.PLAYER_1:
			if(Game.Instance.keyBoardMode)
			{
				return KeyboardInput.getVertical ();
			}
			return PlayerOneInput.getVertical ();
		case Mode.PLAYER_2:
			if(Game.Instance.keyBoardMode)
			{
				return PlayerOneInput.getVertical ();
			}
			return PlayerTwoInput.getVertical ();
		}
		return 0;
	}
}
