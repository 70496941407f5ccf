/*
 * Reads the pad at Index through legacy Input axes numbered Index + 1, most of them named as in
 * the Mac branch of InputHandler's scheme table. Controls without an axis always read false.
 */
using UnityEngine;

public class MacController : AController
{
    public override bool IsConnected
    {
        // Pad i counts as connected when more than i joysticks are listed: with two pads, indexes
        // 0 and 1 pass and 2 fails.
        get { return Input.GetJoystickNames().Length > Index; }
    }

    protected override bool GetA()
    {
		// Buttons are axes, treated as pressed on any nonzero value, negative included.
		return Input.GetAxis("Interact_GamepadMac" + (Index + 1)) != 0;
    }

    protected override bool GetB()
    {
		return Input.GetAxis("Back_GamepadMac" + (Index + 1)) != 0;
    }

    protected override bool GetX()
    {
		return Input.GetAxis("Swap_GamepadMac" + (Index + 1)) != 0;
    }

    protected override bool GetY()
    {
        return false; 
    }

    protected override bool GetBack()
    {
        return false;
    }

    protected override bool GetStart()
    {
        return false; 
    }

    protected override bool GetLBump()
    {
        return false; 
    }

    protected override float GetLTrigger()
    {
		return Input.GetAxis("Special_GamepadMac" + (Index + 1));
    }

    protected override Vector2 GetLStick()
    {
        Vector2 input = Vector2.zero;
		// Movement axes carry no Mac or Win tag; the scheme table uses these same names on both
		// platforms.
		input.x = Input.GetAxis("MoveHorizontal_Gamepad" + (Index + 1));
		input.y = Input.GetAxis("MoveVertical_Gamepad" + (Index + 1));
        return input;
    }

    protected override bool GetRBump()
    {
        return false; 
    }

    protected override Vector2 GetRStick()
    {
        Vector2 input = Vector2.zero;
		input.x = Input.GetAxis("LookHorizontal_GamepadMac" + (Index + 1));
		input.y = Input.GetAxis("LookVertical_GamepadMac" + (Index + 1));
        return input;
    }

    protected override float GetRTrigger()
    {
		return Input.GetAxis("Shoot_GamepadMac" + (Index + 1));
    }

    public override void Vibrate(float duration, float intensity, VibrationPattern pattern = VibrationPattern.None){}
}
