/*
 * Reads the second player's buttons and axes once per frame into public fields, using input names
 * built from a fixed prefix. Static accessors return those fields through the singleton Instance,
 * so other scripts need no reference to this component and see whatever the most recent Update
 * stored.
 */
using UnityEngine;
using LANMETRA.Core;

public class PlayerTwoInput : Singleton<PlayerTwoInput> {

    public bool Attack;
    public bool DashLeft;
    public bool DashRight;
    public bool Jump;
    public bool GrabThrow;
    public bool Block;
    public float horizontal;
    public float vertical;

    void Update() {
        // GetButton stays true on every frame the button is held, not only the frame it goes down.
        Attack = Input.GetButton (getPlayerPrefix () + "Attack");
        DashLeft = Input.GetButton (getPlayerPrefix () + "DashLeft");
        DashRight = Input.GetButton (getPlayerPrefix () + "DashRight");
        Jump = Input.GetButton (getPlayerPrefix () + "Jump");
        GrabThrow = Input.GetButton (getPlayerPrefix () + "GrabThrow");
        Block = Input.GetButton (getPlayerPrefix () + "Block");
        horizontal = Input.GetAxis (getPlayerPrefix () + "Horizontal");
        vertical = Input.GetAxis (getPlayerPrefix () + "Vertical");
    }

    public static bool isAttacking() {
        return Instance.Attack;
    }

    public static bool isDashLeft() {
        return Instance.DashLeft;
    }

    public static bool isDashRight() {
        return Instance.DashRight;
    }

    public static bool isJump() {
        return Instance.Jump;
    }

    /// <summary>
    /// Grab and throw share the single GrabThrow button, so isGrab and isThrow always return the
    /// same value.
    /// </summary>
    public static bool isGrab() {
        return Instance.GrabThrow;
    }

    public static bool isThrow() {
        return Instance.GrabThrow;
    }

    public static bool isBlock() {
        return Instance.Block;
    }

    public static float getHorizontal() {
        return Instance.horizontal;
    }

    public static float getVertical() {
        return Instance.vertical;
    }

    /// <summary>
    /// With this prefix, "Attack" becomes "Player2Attack", and Unity's Input Manager must define
    /// every such name.
    /// </summary>
    public string getPlayerPrefix() {
        return "Player2";
    }

}
