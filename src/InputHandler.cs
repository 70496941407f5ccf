/*
 * Routes game queries, keyed by a player id string, to per-player AController components, and
 * builds scheme-name assignments for a networked session. Init sets the platform flag that
 * SetupControlSchemes reads. SetupControlSchemes then picks Xbox or Mac controllers and falls back
 * to keyboard controllers when a pad is not connected. The static query methods index the static
 * controller array filled there. Every query first checks whether the id belongs to the monster,
 * which has its own controller, and otherwise maps the id to an array slot through GetPlayerIndex.
 * GamepadSetup writes scheme names into the inspector arrays for either the server or a client.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHandler : MonoBehaviour {
    /// <summary>
    /// Holds scheme names such as Gamepad 1 or Keyboard 2, one per player slot. GamepadSetup writes
    /// into this array without allocating it, so it must already hold enough slots.
    /// </summary>
    public string[] inputAxisNames;
    /// <summary>
    /// Parallel to inputAxisNames. On the server, only the first keyboard slot is set true.
    /// </summary>
    public bool[] isPlayerUsingMouse;
    static public Dictionary<string, Dictionary<string, string>> inputDict;
    static bool osx;
    static Vector3 lookVector;
    static float lookX;
    static float lookZ;
    static MultiplayerCamera multiplayerCamera;
    private int numberOfJoysticks;
    public static float sensitivityThreshold = 0;
    /// <summary>
    /// Static, so every static query reads the controllers built by the last SetupControlSchemes
    /// call; before that call, these are null.
    /// </summary>
    static AController[] playerControllers;
    /// <summary>
    /// Answers every query whose id matches the monster's id, in place of playerControllers.
    /// </summary>
    static AController monsterController;

    public void Init()
    {
        Debug.Log("Input Handler Init");
        DeterminePlatform();
        multiplayerCamera = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<MultiplayerCamera>();
    }

    public void SetupControlSchemes()
    {
        // One controller is built per investigator, and slot i is driven by pad i when that pad is
        // connected.
        int numPlayers = GlobalData.GetInvestigators().Length;
        playerControllers = new AController[numPlayers];
        for(int i = 0; i < playerControllers.Length; i++)
        {
            AController controller = null;
            // osx is true only on the OSX player and editor, so every other platform gets
            // XboxController here.
            if(!osx)
            {
                controller = gameObject.AddComponent<XboxController>();
                controller.Init(i);
            }
            else
            {
                controller = gameObject.AddComponent<MacController>();
                controller.Init(i);
            }
            // Destroy removes the unconnected pad component, and a KeyboardController takes its
            // slot. Every keyboard fallback reads the same keys, so several fallback slots respond
            // to one keyboard together.
            if(controller == null || !controller.IsConnected)
            {
                Destroy(controller);
                controller = gameObject.AddComponent<KeyboardController>();
                controller.Init(i);
            }
            playerControllers[i] = controller;
        }
		// Built the same way as the player controllers but with index 0, so when pad 0 is
		// connected the monster and player slot 0 read the same pad.
		AController monsterControl = null;
        if(!osx)
        {
			monsterControl = gameObject.AddComponent<XboxController>();
			monsterControl.Init(0);
        }
        else
        {
			monsterControl = gameObject.AddComponent<MacController>();
			monsterControl.Init(0);
        }

        
		if(monsterControl == null || !monsterControl.IsConnected) {
			Destroy(monsterControl);
			monsterControl = gameObject.AddComponent<KeyboardController>();
			monsterControl.Init(0);
		}
		monsterController = monsterControl;
    }
    void DeterminePlatform()
    {
        // Platforms other than Windows and OSX leave osx at its previous value, which is false by
        // default.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            osx = false;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            osx = true;
        }
    }
    public void GamepadSetup()
    {
        // Legacy Input: the count is the length of the joystick name list.
        numberOfJoysticks = Input.GetJoystickNames().Length;
        Debug.Log("THE NUMBER OF GAMEPADS " + numberOfJoysticks);

        // Legacy networking: the server assigns every investigator slot, and a client assigns only
        // the slot at index numberOfInvestigators. When neither is true, nothing changes.
        if (Network.isServer)
        {
            int keyboardNumber = 1;
            // Pads go to the lowest slots, and keyboards are numbered from 1 after them. With 4
            // investigators and 1 pad, the slots become Gamepad 1, Keyboard 1, Keyboard 2 and
            // Keyboard 3, and only Keyboard 1 uses the mouse.
            for(int i = 0; i < GlobalData.numberOfInvestigators; i++)
            {
                if(i < numberOfJoysticks)
                {
                    inputAxisNames[i] = "Gamepad " + (i+1);
                    isPlayerUsingMouse[i] = false;
                }
                else
                {
                    inputAxisNames[i] = "Keyboard " + keyboardNumber;
                    if(keyboardNumber == 1)
                    {
                        isPlayerUsingMouse[i] = true;
                    }
                    else
                    {
                        isPlayerUsingMouse[i] = false;
                    }
                    keyboardNumber++;
                }
            }
        }
        else if (Network.isClient)
        {
            if (numberOfJoysticks > 0)
            {
                // A client writes one slot past the investigators, so both arrays need
                // numberOfInvestigators + 1 entries. A pad takes priority over keyboard and mouse.
                inputAxisNames[GlobalData.numberOfInvestigators] = "Gamepad 1";
                isPlayerUsingMouse[GlobalData.numberOfInvestigators] = false;
            }
            else
            {
                inputAxisNames[GlobalData.numberOfInvestigators] = "Keyboard 1";
                isPlayerUsingMouse[GlobalData.numberOfInvestigators] = true;
            }
        }
    }
	/// <summary>
	/// Maps the 2D stick onto the ground plane: stick x becomes world x and stick y becomes world
	/// z, with y fixed at 0. Keyboard diagonals arrive unnormalized, for example (1, 1).
	/// </summary>
	public static Vector3 GetMovementVector(string playerID)
	{
		if (IsMonster(playerID))
		{
			Vector2 stick = monsterController.LeftStick;
			return new Vector3(stick.x, 0, stick.y);
		}
		else
		{
			Vector2 stick = playerControllers[GetPlayerIndex(playerID)].LeftStick;
			return new Vector3(stick.x, 0, stick.y);
		}
	}
	/// <summary>
	/// Same mapping as GetMovementVector, but taken from the right stick.
	/// </summary>
	public static Vector3 GetLookVector(string playerID)
	{
		if (IsMonster(playerID))
		{
			Vector2 stick = monsterController.RightStick;
			return new Vector3(stick.x, 0, stick.y);
		}
		else
		{
			Vector2 stick = playerControllers[GetPlayerIndex(playerID)].RightStick;
			return new Vector3(stick.x, 0, stick.y);
		}
	}
	/// <summary>
	/// Level check: true in every frame the right trigger reads above 0, not only the first.
	/// </summary>
	public static bool ShootIsPressed(string playerID)
	{
		if (IsMonster(playerID))
		{
			return monsterController.RightTriggerPressed;
		}
		else
		{
			return playerControllers[GetPlayerIndex(playerID)].RightTriggerPressed;
		}
	}

    /// <summary>
    /// Calls Vibrate with duration 0.4 and intensity 1. The monster's controller rumbles only when
    /// this instance is not the server, and a player's only when it is not a client; outside a
    /// network session both branches run.
    /// </summary>
    public static void RumbleFromHit(string playerID)
    {
		float health = 0;
        if (IsMonster(playerID))
        {
            if (Network.isServer) return;
            else
            {
				// The float cast makes the division fractional even when both operands are
				// integers.
				health = (float)HealthHandler.GetHealth(GlobalData.GetMonster()) / GlobalData.monsterHealth;
                monsterController.Vibrate(.4f, 1, AController.VibrationPattern.None);
            }
        }
        else
        {
            if (Network.isClient) return;
            else
            {
				health = (float)HealthHandler.GetHealth(GlobalData.GetPlayerObjFromId(playerID)) / GlobalData.playerHealth;
				playerControllers[GetPlayerIndex(playerID)].Vibrate(.4f, 1, AController.VibrationPattern.None);
            }
        }
    }

    /// <summary>
    /// Vibrate gets the health fraction as its duration and 0.6 minus that fraction as its
    /// intensity. At half health the duration is 0.5 and the intensity 0.1; at a quarter, 0.25 and
    /// 0.35; at 0.6 or more, the intensity is 0 or negative. The network gating matches
    /// RumbleFromHit.
    /// </summary>
    public static void RumbleFromHealth(string playerID, float deltaTime)
    {
		float health = 0;
        if (IsMonster(playerID))
        {
            if (Network.isServer) return;
            else
            {
				health = (float)HealthHandler.GetHealth(GlobalData.GetMonster()) / GlobalData.monsterHealth;
				monsterController.Vibrate(health, 0.6f - health, AController.VibrationPattern.None);
            }
        }
        else
        {
            if (Network.isClient) return;
            else
            {
				health = (float)HealthHandler.GetHealth(GlobalData.GetPlayerObjFromId(playerID)) / GlobalData.playerHealth;
				playerControllers[GetPlayerIndex(playerID)].Vibrate(health, 0.6f - health, AController.VibrationPattern.None);
            }
        }
    }
    /// <summary>
    /// Every query checks this before calling GetPlayerIndex, so the monster's id never reaches the
    /// player array.
    /// </summary>
    static bool IsMonster(string id)
    {
        return id == GlobalData.GetMonster().id;
    }
    /// <summary>
    /// Takes the second character of the id as a single digit and subtracts 1, so an id whose
    /// second character is 3 gives slot 2. Ids shorter than two characters throw. A non-digit
    /// leaves i at 0 from TryParse and gives -1. Only slots 0 to 8 can be addressed.
    /// </summary>
    static int GetPlayerIndex(string id)
    {
        int i;
        int.TryParse(id[1].ToString(), out i);
        return i - 1;
    }
    /// <summary>
    /// Edge check through AButtonDown: true only in the first frame of a press, whereas
    /// InteractIsHeld stays true while A is held.
    /// </summary>
    public static bool InteractIsPressed(string playerID)
    {
        if (IsMonster(playerID))
        {
            return monsterController.AButtonDown;
        }
        else
        {
            return playerControllers[GetPlayerIndex(playerID)].AButtonDown;
        }
    }
    public static bool InteractIsHeld(string playerID)
    {
        if (IsMonster(playerID))
        {
            return monsterController.AButton;
        }
        else
        {
            return playerControllers[GetPlayerIndex(playerID)].AButton;
        }
    }
    /// <summary>
    /// Level check on the left trigger: true in every frame it reads above 0.
    /// </summary>
    public static bool SpecialIsPressed(string playerID)
    {
        if (IsMonster(playerID))
        {
			return monsterController.LeftTriggerPressed;
        }
        else
        {
			return playerControllers[GetPlayerIndex(playerID)].LeftTriggerPressed;
        }
    }
    /// <summary>
    /// Edge check: true only in the frame X goes down.
    /// </summary>
    public static bool SwapIsPressed(string playerID)
    {
        if (IsMonster(playerID))
        {
			return monsterController.XButtonDown;
        }
        else
        {
			return playerControllers[GetPlayerIndex(playerID)].XButtonDown;
        }
    }
    /// <summary>
    /// Always false; no controller input is read for strafing.
    /// </summary>
    public static bool StrafeIsPressed(string playerID)
    {
        return false;
    }
    /// <summary>
    /// Returns action-to-axis-name mappings for the legacy Input manager. Movement axes share one
    /// name per pad number on both platforms, while the other gamepad actions use Mac or Win names.
    /// NA marks an action the scheme lacks: strafe for pads and the look axes for keyboards. The
    /// mode entry is gamepad or keyboard unless usingMouse overrides it.
    /// </summary>
    static Dictionary<string, string> GetControllScheme(string schemeName, bool usingMouse)
    {
        Dictionary<string, string> controlScheme = new Dictionary<string, string>();

        // An unmatched name falls through every case and leaves the dictionary empty.
        switch (schemeName)
        {
            case "Gamepad 1":
                if (osx)
                {
                    controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad1");
                    controlScheme.Add("moveVertical", "MoveVertical_Gamepad1");
                    controlScheme.Add("shoot", "Shoot_GamepadMac1");
                    controlScheme.Add("interact", "Interact_GamepadMac1");
                    controlScheme.Add("special", "Special_GamepadMac1");
                    controlScheme.Add("swap", "Swap_GamepadMac1");
                    controlScheme.Add("strafe", "NA");
                    controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadMac1");
                    controlScheme.Add("lookVertical", "LookVertical_GamepadMac1");
                    controlScheme.Add("mode", "gamepad");
                }
                else
                {
					controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad1");
					controlScheme.Add("moveVertical", "MoveVertical_Gamepad1");
					controlScheme.Add("shoot", "Shoot_GamepadWin1");
					controlScheme.Add("interact", "Interact_GamepadWin1");
					controlScheme.Add("special", "Special_GamepadWin1");
					controlScheme.Add("swap", "Swap_GamepadWin1");
					controlScheme.Add("strafe", "NA");
					controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadWin1");
					controlScheme.Add("lookVertical", "LookVertical_GamepadWin1");
					controlScheme.Add("mode", "gamepad");
                }
                break;
            case "Gamepad 2":
                if (osx)
                {
                    controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad2");
                    controlScheme.Add("moveVertical", "MoveVertical_Gamepad2");
                    controlScheme.Add("shoot", "Shoot_GamepadMac2");
                    controlScheme.Add("interact", "Interact_GamepadMac2");
                    controlScheme.Add("special", "Special_GamepadMac2");
                    controlScheme.Add("swap", "Swap_GamepadMac2");
                    controlScheme.Add("strafe", "NA");
                    controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadMac2");
                    controlScheme.Add("lookVertical", "LookVertical_GamepadMac2");
                    controlScheme.Add("mode", "gamepad");
                }
                else
                {
                    controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad2");
                    controlScheme.Add("moveVertical", "MoveVertical_Gamepad2");
                    controlScheme.Add("shoot", "Shoot_GamepadWin2");
                    controlScheme.Add("interact", "Interact_GamepadWin2");
                    controlScheme.Add("special", "Special_GamepadWin2");
                    controlScheme.Add("swap", "Swap_GamepadWin2");
                    controlScheme.Add("strafe", "NA");
                    controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadWin2");
                    controlScheme.Add("lookVertical", "LookVertical_GamepadWin2");
                    controlScheme.Add("mode", "gamepad");
                }
                break;
            case "Gamepad 3":
                if (osx)
                {
                    controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad3");
                    controlScheme.Add("moveVertical", "MoveVertical_Gamepad3");
                    controlScheme.Add("shoot", "Shoot_GamepadMac3");
                    controlScheme.Add("interact", "Interact_GamepadMac3");
                    controlScheme.Add("special", "Special_GamepadMac3");
                    controlScheme.Add("swap", "Swap_GamepadMac3");
                    controlScheme.Add("strafe", "NA");
                    controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadMac3");
                    controlScheme.Add("lookVertical", "LookVertical_GamepadMac3");
                    controlScheme.Add("mode", "gamepad");
                }
                else
                {
                    controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad3");
                    controlScheme.Add("moveVertical", "MoveVertical_Gamepad3");
                    controlScheme.Add("shoot", "Shoot_GamepadWin3");
                    controlScheme.Add("interact", "Interact_GamepadWin3");
                    controlScheme.Add("special", "Special_GamepadWin3");
                    controlScheme.Add("swap", "Swap_GamepadWin3");
                    controlScheme.Add("strafe", "NA");
                    controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadWin3");
                    controlScheme.Add("lookVertical", "LookVertical_GamepadWin3");
                    controlScheme.Add("mode", "gamepad");
                }
                break;
            case "Gamepad 4":
                if (osx)
                {
                    controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad4");
                    controlScheme.Add("moveVertical", "MoveVertical_Gamepad4");
                    controlScheme.Add("shoot", "Shoot_GamepadMac4");
                    controlScheme.Add("interact", "Interact_GamepadMac4");
                    controlScheme.Add("special", "Special_GamepadMac4");
                    controlScheme.Add("swap", "Swap_GamepadMac4");
                    controlScheme.Add("strafe", "NA");
                    controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadMac4");
                    controlScheme.Add("lookVertical", "LookVertical_GamepadMac4");
                    controlScheme.Add("mode", "gamepad");
                }
                else
                {
                    controlScheme.Add("moveHorizontal", "MoveHorizontal_Gamepad4");
                    controlScheme.Add("moveVertical", "MoveVertical_Gamepad4");
                    controlScheme.Add("shoot", "Shoot_GamepadWin4");
                    controlScheme.Add("interact", "Interact_GamepadWin4");
                    controlScheme.Add("special", "Special_GamepadWin4");
                    controlScheme.Add("swap", "Swap_GamepadWin4");
                    controlScheme.Add("strafe", "NA");
                    controlScheme.Add("lookHorizontal", "LookHorizontal_GamepadWin4");
                    controlScheme.Add("lookVertical", "LookVertical_GamepadWin4");
                    controlScheme.Add("mode", "gamepad");
                }
                break;
            case "Keyboard 1":
                controlScheme.Add("moveHorizontal", "MoveHorizontal_Keyboard1");
                controlScheme.Add("moveVertical", "MoveVertical_Keyboard1");
                controlScheme.Add("shoot", "Shoot_Keyboard1");
                controlScheme.Add("interact", "Interact_Keyboard1");
                controlScheme.Add("special", "Special_Keyboard1");
                controlScheme.Add("swap", "Swap_Keyboard1");
                controlScheme.Add("strafe", "Strafe_Keyboard1");
                controlScheme.Add("lookHorizontal", "NA");
                controlScheme.Add("lookVertical", "NA");
                controlScheme.Add("mode", "keyboard");
                break;
            case "Keyboard 2":
                controlScheme.Add("moveHorizontal", "MoveHorizontal_Keyboard2");
                controlScheme.Add("moveVertical", "MoveVertical_Keyboard2");
                controlScheme.Add("shoot", "Shoot_Keyboard2");
                controlScheme.Add("interact", "Interact_Keyboard2");
                controlScheme.Add("special", "Special_Keyboard2");
                controlScheme.Add("swap", "Swap_Keyboard2");
                controlScheme.Add("strafe", "Strafe_Keyboard2");
                controlScheme.Add("lookHorizontal", "NA");
                controlScheme.Add("lookVertical", "NA");
                controlScheme.Add("mode", "keyboard");
                break;
            case "Keyboard 3":
                controlScheme.Add("moveHorizontal", "MoveHorizontal_Keyboard3");
                controlScheme.Add("moveVertical", "MoveVertical_Keyboard3");
                controlScheme.Add("shoot", "Shoot_Keyboard3");
                controlScheme.Add("interact", "Interact_Keyboard3");
                controlScheme.Add("special", "Special_Keyboard3");
                controlScheme.Add("swap", "Swap_Keyboard3");
                controlScheme.Add("strafe", "Strafe_Keyboard3");
                controlScheme.Add("lookHorizontal", "NA");
                controlScheme.Add("lookVertical", "NA");
                controlScheme.Add("mode", "keyboard");
                break;
            case "Keyboard 4":
                controlScheme.Add("moveHorizontal", "MoveHorizontal_Keyboard4");
                controlScheme.Add("moveVertical", "MoveVertical_Keyboard4");
                controlScheme.Add("shoot", "Shoot_Keyboard4");
                controlScheme.Add("interact", "Interact_Keyboard4");
                controlScheme.Add("special", "Special_Keyboard4");
                controlScheme.Add("swap", "Swap_Keyboard4");
                controlScheme.Add("strafe", "Strafe_Keyboard4");
                controlScheme.Add("lookHorizontal", "NA");
                controlScheme.Add("lookVertical", "NA");
                controlScheme.Add("mode", "keyboard");
                break;
        }
        if (usingMouse)
        {
            // The indexer overwrites mode, or adds it when the switch matched nothing, so an
            // unknown scheme with usingMouse returns a dictionary holding only mode.
            controlScheme["mode"] = "mouse";
        }
        return controlScheme;
    }
}
