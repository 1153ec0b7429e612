/*
 * Reads the buttons and axes prefixed "Player1" once per frame into public fields, and the static
 * getters return them from the shared singleton instance. It has the same fields and getters as
 * KeyboardInput, but dashes and grab/throw come straight from their own buttons instead of double
 * taps or the vertical axis.
 */
using UnityEngine;

public class PlayerOneInput : LANMETRA.Core.Singleton<PlayerOneInput> 
{
	public bool Attack = false;
	public bool DashLeft = false;
	public bool DashRight = false;
	public bool Jump = false;
	public bool GrabThrow = false;
	public bool Block = false;
	
	public float horizontal = 0;
	public float vertical = 0;
	void Update () 
	{
		Attack = Input.GetButton (getPlayerPrefix () + "Attack");
		// Dash flags stay true for as long as their buttons are held, not for a single frame.
		DashLeft = Input.GetButton (getPlayerPrefix () + "DashLeft");
		DashRight = Input.GetButton (getPlayerPrefix () + "DashRight");
		Jump = Input.GetButton (getPlayerPrefix () + "Jump");
		GrabThrow = Input.GetButton (getPlayerPrefix () + "GrabThrow");
		Block = Input.GetButton (getPlayerPrefix () + "Block");
		
		horizontal = Input.GetAxis (getPlayerPrefix () + "Horizontal");
		vertical = Input.GetAxis (getPlayerPrefix () + "Vertical");
	}
	
	public static bool isAttacking()
	{
		return Instance.Attack;
	}
	public static bool isDashLeft()
	{
		return Instance.DashLeft;
	}
	public static bool isDashRight()
	{
		return Instance.DashRight;
	}
	public static bool isJump()
	{
		return Instance.Jump;
	}
	public static bool isGrab()
	{
		return Instance.GrabThrow;
	}
	public static bool isThrow()
	{
		return Instance.GrabThrow;
	}
	public static bool isBlock()
	{
		return Instance.Block;
	}
	public static float getHorizontal()
	{
		return Instance.horizontal;
	}
	public static float getVertical()
	{
		return Instance.vertical;
	}
	
	/// <summary>
	/// Prefix joined to each input name above, as in "Player1Attack".
	/// </summary>
	public string getPlayerPrefix()
	{
		return "Player1";
	}
}
