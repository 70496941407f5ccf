/*
 * Maps a named control scheme (four gamepad slots and four keyboard slots) to a dictionary from
 * game action keys to Input Manager axis or button names. Start records whether the game runs on
 * macOS. The mapping method uses that flag to choose between Mac and Windows names for gamepad
 * buttons and look axes, so Start must have run before a scheme is requested. Keyboard schemes
 * ignore the flag. Each known scheme fills the same nine keys, with the string "NA" where that
 * input type has no binding, and the "mode" entry tells callers whether the scheme is gamepad or
 * keyboard.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputSelect : MonoBehaviour {
	/// <summary>
	/// True only when Start saw an OS X editor or player. On Windows and on any other platform it
	/// keeps its default false, so those platforms get the Windows gamepad names.
	/// </summary>
	private bool osx;

	private void Start()
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			osx = false;
		}
		else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
		{
			osx = true;
		}
	}
	// Update is called once per frame
	private void Update () {
	
	}

    static Dictionary<string, int> cg;

	/// <summary>
	/// Builds a new dictionary on every call, so the caller owns it and can change it without
	/// affecting later calls. The scheme name must match a case label exactly, including the space
	/// and a digit from 1 to 4. Any other name, or null, matches no case and yields an empty
	/// dictionary instead of an error.
	/// </summary>
	private Dictionary<string, string> ReturnControllScheme(string schemeName)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		switch (schemeName)
		{
			case "Gamepad 1" :
				// Gamepad movement axes share one name on both platforms. Shoot, interact, special
				// and both look axes switch on this flag: for example, shoot maps to
				// Shoot_GamepadMac1 on macOS and to Shoot_GamepadWin1 otherwise.
				if(osx)
				{
				d.Add("moveHorizontal", "MoveHorizontal_Gamepad1");
				d.Add("moveVertical", "MoveVertical_Gamepad1");
				d.Add("shoot", "Shoot_GamepadMac1");
				d.Add("interact", "Interact_GamepadMac1");
				d.Add("special", "Special_GamepadMac1");
				// Gamepads have no strafe binding. The "NA" value keeps the key present, so an
				// indexer lookup of strafe does not throw, and callers must treat this value as
				// unbound.
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadMac1");
				d.Add("lookVertical", "LookVertical_GamepadMac1");
				// The mode value, gamepad or keyboard, is the only entry that is not an input
				// name.
				d.Add("mode", "gamepad");
				}
				else{
			    d.Add("moveHorizontal", "MoveHorizontal_Gamepad1");
				d.Add("moveVertical", "MoveVertical_Gamepad1");
				d.Add("shoot", "Shoot_GamepadWin1");
				d.Add("interact", "Interact_GamepadWin1");
				d.Add("special", "Special_GamepadWin1");
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadWin1");
				d.Add("lookVertical", "LookVertical_GamepadWin1");
				d.Add("mode", "gamepad");
				}
			break;
			case "Gamepad 2" :
				if(osx)
				{
				d.Add("moveHorizontal", "MoveHorizontal_Gamepad2");
				d.Add("moveVertical", "MoveVertical_Gamepad2");
				d.Add("shoot", "Shoot_GamepadMac2");
				d.Add("interact", "Interact_GamepadMac2");
				d.Add("special", "Special_GamepadMac2");
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadMac2");
				d.Add("lookVertical", "LookVertical_GamepadMac2");
				d.Add("mode", "gamepad");
				}
				else{
			    d.Add("moveHorizontal", "MoveHorizontal_Gamepad2");
				d.Add("moveVertical", "MoveVertical_Gamepad2");
				d.Add("shoot", "Shoot_GamepadWin2");
				d.Add("interact", "Interact_GamepadWin2");
				d.Add("special", "Special_GamepadWin2");
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadWin2");
				d.Add("lookVertical", "LookVertical_GamepadWin2");
				d.Add("mode", "gamepad");
				}
			break;
			case "Gamepad 3" :
				if(osx)
				{
				d.Add("moveHorizontal", "MoveHorizontal_Gamepad3");
				d.Add("moveVertical", "MoveVertical_Gamepad3");
				d.Add("shoot", "Shoot_GamepadMac3");
				d.Add("interact", "Interact_GamepadMac3");
				d.Add("special", "Special_GamepadMac3");
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadMac3");
				d.Add("lookVertical", "LookVertical_GamepadMac3");
				d.Add("mode", "gamepad");
				}
				else{
				d.Add("moveHorizontal", "MoveHorizontal_Gamepad3");
				d.Add("moveVertical", "MoveVertical_Gamepad3");
				d.Add("shoot", "Shoot_GamepadWin3");
				d.Add("interact", "Interact_GamepadWin3");
				d.Add("special", "Special_GamepadWin3");
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadWin3");
				d.Add("lookVertical", "LookVertical_GamepadWin3");
				d.Add("mode", "gamepad");
				}
			break;
			case "Gamepad 4" :
				if(osx)
				{
				d.Add("moveHorizontal", "MoveHorizontal_Gamepad4");
				d.Add("moveVertical", "MoveVertical_Gamepad4");
				d.Add("shoot", "Shoot_GamepadMac4");
				d.Add("interact", "Interact_GamepadMac4");
				d.Add("special", "Special_GamepadMac4");
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadMac4");
				d.Add("lookVertical", "LookVertical_GamepadMac4");
				d.Add("mode", "gamepad");
				}
				else{
				d.Add("moveHorizontal", "MoveHorizontal_Gamepad4");
				d.Add("moveVertical", "MoveVertical_Gamepad4");
				d.Add("shoot", "Shoot_GamepadWin4");
				d.Add("interact", "Interact_GamepadWin4");
				d.Add("special", "Special_GamepadWin4");
				d.Add("strafe", "NA");
				d.Add("lookHorizontal", "LookHorizontal_GamepadWin4");
				d.Add("lookVertical", "LookVertical_GamepadWin4");
				d.Add("mode", "gamepad");
				}
			break;
			// Keyboard schemes are the same on every platform. Unlike the gamepad layout, they
			// bind strafe and mark both look axes "NA".
			case "Keyboard 1" :
				d.Add("moveHorizontal", "MoveHorizontal_Keyboard1");
				d.Add("moveVertical", "MoveVertical_Keyboard1");
				d.Add("shoot", "Shoot_Keyboard1");
				d.Add("interact", "Interact_Keyboard1");
				d.Add("special", "Special_Keyboard1");
				d.Add("strafe", "Strafe_Keyboard1");
				d.Add("lookHorizontal", "NA");
				d.Add("lookVertical", "NA");
				d.Add("mode", "keyboard");
			break;
			case "Keyboard 2" :
				d.Add("moveHorizontal", "MoveHorizontal_Keyboard2");
				d.Add("moveVertical", "MoveVertical_Keyboard2");
				d.Add("shoot", "Shoot_Keyboard2");
				d.Add("interact", "Interact_Keyboard2");
				d.Add("special", "Special_Keyboard2");
				d.Add("strafe", "Strafe_Keyboard2");
				d.Add("lookHorizontal", "NA");
				d.Add("lookVertical", "NA");
				d.Add("mode", "keyboard");
			break;
			case "Keyboard 3" :
				d.Add("moveHorizontal", "MoveHorizontal_Keyboard3");
				d.Add("moveVertical", "MoveVertical_Keyboard3");
				d.Add("shoot", "Shoot_Keyboard3");
				d.Add("interact", "Interact_Keyboard3");
				d.Add("special", "Special_Keyboard3");
				d.Add("strafe", "Strafe_Keyboard3");
				d.Add("lookHorizontal", "NA");
				d.Add("lookVertical", "NA");
				d.Add("mode", "keyboard");
			break;
			case "Keyboard 4" :
				d.Add("moveHorizontal", "MoveHorizontal_Keyboard4");
				d.Add("moveVertical", "MoveVertical_Keyboard4");
				d.Add("shoot", "Shoot_Keyboard4");
				d.Add("interact", "Interact_Keyboard4");
				d.Add("special", "Special_Keyboard4");
				d.Add("strafe", "Strafe_Keyboard4");
				d.Add("lookHorizontal", "NA");
				d.Add("lookVertical", "NA");
				d.Add("mode", "keyboard");
			break;
		}
		// Dictionary.Add throws on a repeated key, so each case must add each of the nine keys
		// exactly once.
		return d;
	}
}
