/*
 * Reads the keyboard's Unity input axes and buttons once per frame into public fields, and the
 * static getters return those fields from the shared singleton instance. Horizontal-axis taps are
 * turned into dash flags: a second tap in the same direction within 0.3 seconds of the first sets
 * a dash flag for that frame only. A double tap to the right sets DashLeft and one to the left
 * sets DashRight.
 */
using UnityEngine;

public class KeyboardInput : LANMETRA.Core.Singleton<KeyboardInput> 
{
	public bool Attack = false;
	public bool DashLeft = false;
	public bool DashRight = false;
	public bool Jump = false;
	public bool GrabThrow = false;
	public bool Block = false;
	
	public float horizontal = 0;
	public float vertical = 0;
	float tapLeftTimeout;
	bool justTappedLeft = false;
	bool tapLeftRegistered;
	
	float tapRightTimeout;
	bool justTappedRight = false;
	bool tapRightRegistered;
	
	float doubleTapLeft;
	void Update () 
	{
		// A tap counts only when the axis first passes -0.1; tapLeftRegistered blocks further taps
		// until the axis comes back above -0.1, so holding the key gives one tap, not one per
		// frame.
		if (Input.GetAxis (getPlayerPrefix () + "Horizontal") < -0.1f && !tapLeftRegistered)
		{
			justTappedLeft = true;
			tapLeftRegistered = true;
		}
		else if (Input.GetAxis (getPlayerPrefix () + "Horizontal") > -0.1f && tapLeftRegistered)
		{
			tapLeftRegistered = false;
		}
		if (Input.GetAxis (getPlayerPrefix () + "Horizontal") > 0.1f && !tapRightRegistered)
		{
			justTappedRight = true;
			tapRightRegistered = true;
		}
		else if (Input.GetAxis (getPlayerPrefix () + "Horizontal") < 0.1f && tapRightRegistered)
		{
			tapRightRegistered = false;
		}
		// First tap: timeout is zero or below, so it starts at 0.3. A second tap 0.2 s later finds
		// 0.1 left and raises the dash. The timeout is not reset by a dash, so a third tap still
		// inside the window dashes again.
		if (justTappedRight && tapRightTimeout > 0)
			DashLeft = true;
		else if (justTappedRight)
			tapRightTimeout = 0.3f;
		else
			DashLeft = false;
		if (justTappedLeft && tapLeftTimeout > 0)
			DashRight = true;
		else if (justTappedLeft)
			tapLeftTimeout = 0.3f;
		else
			DashRight = false;
		
		Attack = Input.GetButton (getPlayerPrefix () + "Attack");
		Jump = Input.GetButton (getPlayerPrefix () + "Jump");
		// Grab/throw has no button here; holding the vertical axis below zero sets it.
		GrabThrow = Input.GetAxis(getPlayerPrefix () + "Vertical") < 0;
		Block = Input.GetButton (getPlayerPrefix () + "Block");
		
		horizontal = Input.GetAxis (getPlayerPrefix () + "Horizontal");
		vertical = Input.GetAxis (getPlayerPrefix () + "Vertical");
		
		tapLeftTimeout -= Time.deltaTime;
		tapRightTimeout -= Time.deltaTime;
		// Tap flags are cleared at the end of the frame, so the dash checks above only ever see a
		// tap from this frame.
		justTappedLeft = false;
		justTappedRight = false;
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
	
	public string getPlayerPrefix()
	{
		return "Keyboard";
	}
}
