using UnityEngine;

//A GUIScreen with added functionality for supporting gamepad port selection and auto-mapped gui buttons.

public abstract class GamepadGUI : GUIScreen {
    //tracks the currently selected button index
    protected int selectedIndex;
    //the total number of buttons to select from
    protected int numberOfButtons;
    /// <summary>
    /// Decided once in Awake: true only if a joystick was reported then, so a pad plugged in later
    /// leaves mouse mode on.
    /// </summary>
    protected bool isGamepad;

    //whether or not the interaction button was pressed in gamepad mode
    bool interactPressed;
    //whether or not the moveRight axis was active
    bool movingRight;
    //whether or not the moveLeft axis was active
    bool movingLeft;

    //the style for unselected buttons
    GUIStyle normalStyle;
    //the style for selected but uninteracted buttons
    GUIStyle hoverStyle;
    //the style for selected and interacted with buttons
    GUIStyle clickedStyle;

    //whether or not the selected button was just activated
    bool interactReleased;

    /// <summary>
    /// Shared by all screens: rows are pad indices 0 to 3, columns are interact, moveLeft,
    /// moveRight and back. A pad index above 3 throws.
    /// </summary>
    static bool[,] pressedInputs;

    // Determines if the platform is a Mac or PC
    static bool isMac = false;
    /// <summary>
    /// Awake this instance.  Finds out if the platform is a mac or a pc and initializes the gamepad button styles.
    /// </summary>
    protected override void Awake(){
        base.Awake();

        // Allocated only once, so an input latched on one screen stays latched on the next until
        // it is seen released.
        if (pressedInputs == null)
            pressedInputs = new bool[4, 4];

        //if theres a joystick present, initialize the gamepad
        if (Input.GetJoystickNames().Length > 0) {
            isGamepad = true;

            // The gamepad styles are loaded only here; in mouse mode they stay unset and
            // GamepadButton uses the default button style.
            normalStyle = skin.GetStyle("ButtonNormal");
            hoverStyle = skin.GetStyle("ButtonHover");
            clickedStyle = skin.GetStyle("ButtonClicked");
        }
        DeterminePlatform();
    }

    private void DeterminePlatform()
    {
        // Platforms other than Windows and OS X leave isMac at its current value.
        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            isMac = false;   // set isMac false for the windows player or editor
        } 

        else if (Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor)
        {       //else if if a system that uses OSx then isMac is true
            isMac = true;

        }
    }

    protected bool GamepadButton(Rect position, GUIContent content, int selectionIndex) {
        // Without a joystick the button works with the mouse, but never reports a click during a
        // transition.
        if (isGamepad) {
            //renders the button appropriately based on whether or not it is selected
            if (selectionIndex == selectedIndex) {
                // The action fires on release; the flag is cleared because OnGUI runs several
                // times per frame and the release must count once.
                if (interactReleased && !transitioning) {
                    GUI.Button(position, content, clickedStyle);
                    interactReleased = false;
                    return true;
                } else if (interactPressed && !transitioning) {
                    // Held but not yet released: shown as clicked without firing.
                    GUI.Button(position, content, clickedStyle);
                    return false;
                } else
                    return GUI.Button(position, content, hoverStyle);
            } else
                return GUI.Button(position, content, normalStyle);
        } else
            return GUI.Button(position, content) && !transitioning;
    }

    //overload taking a string instead of the usual GUIContent
    protected bool GamepadButton(Rect position, string content, int selectionIndex) {
        if (isGamepad) {
            if (selectionIndex == selectedIndex) {
                if (interactReleased && !transitioning) {
                    GUI.Button(position, content, clickedStyle);
                    interactReleased = false;
                    return true;
                } else if (interactPressed && !transitioning) {
                    GUI.Button(position, content, clickedStyle);
                    return false;
                } else
                    return GUI.Button(position, content, hoverStyle);
            } else
                return GUI.Button(position, content, normalStyle);
        } else
            return GUI.Button(position, content) && !transitioning;
    }

    //draws the mapped button (Texture2D content) at position, or at alternateRect if useAlternate is set.
    //in gamepad mode it is activated by the given axis on the pad at gamepadIndex (any pad if the index is negative).
    //no button press counts while transitioning
    protected bool GamepadMappedButton(Rect position, Texture2D content, string axis, int gamepadIndex, Rect alternateRect, bool useAlternate) {
        // In gamepad mode the mouse button is still drawn, but only the pad input decides the
        // result.
        bool buttonPress = false;
        if (useAlternate)
            buttonPress = GUI.Button(alternateRect, content);
        else
            buttonPress = GUI.Button(position, content);

        if (transitioning)
            buttonPress = false;

        //the gamepad control for specific axis is found here along with transitioning control
        if (isGamepad) {
            if (gamepadIndex < 0) {
                // With a negative index every connected pad is checked and the first with a fresh
                // press wins; later pads are not polled on that call, so their latches are not
                // updated.
                for (int i = 0; i < Input.GetJoystickNames().Length; i++) {
                    if (GamePadAxis(axis, i))
                        return !transitioning;
                }
                return false;
            } else {
                if (GamePadAxis(axis, gamepadIndex) && !transitioning)
                    return true;
                else
                    return false;
            }
        } else
            return buttonPress;
    }
    
    //overload taking a Texture2D as the button content
    protected bool GamepadButton(Rect position, Texture2D content, int selectionIndex) {
        if (isGamepad) {
            if (selectionIndex == selectedIndex) {
                if (interactReleased && !transitioning) {
                    GUI.Button(position, content, clickedStyle);
                    interactReleased = false;
                    return true;
                } else if (interactPressed && !transitioning) {
                    GUI.Button(position, content, clickedStyle);
                    return false;
                } else {
                    GUI.Button(position, content, hoverStyle);
                    return false;
                }
            } else {
                GUI.Button(position, content, normalStyle);
                return false;
            }
        } else
            return (GUI.Button(position, content) && !transitioning);

    }

    /// <summary>
    /// Runs after Update and before OnGUI, so the flags read by GamepadButton are current for this
    /// frame's GUI passes.
    /// </summary>
    void LateUpdate() {
        CheckInput();
    }

    void CheckInput() {
        //only check inputs if the GUI is displayed and in gamepad mode

        if (displayed && isGamepad) {
            interactPressed = GetInteract(true);
            interactReleased = GetInteract(false);

            moveSelection();
        }
    }

    bool GetInteract(bool down) {
        if (down)
            return AnyGamePadAxis("interact");
        else
            return AnyGamePadAxisUp("interact");
    }

    void moveSelection() {
        if (AnyGamePadAxis("moveRight")) {
            // One step per push: the movingRight latch blocks repeats while the stick is held, and
            // the index stops at the last button instead of wrapping.
            if (!movingRight && selectedIndex < numberOfButtons - 1) {
                selectedIndex++;
                movingRight = true;
                movingLeft = false;
            }
        } else if (AnyGamePadAxis("moveLeft")) {
            // Stops at 0 the same way, with its own latch.
            if (!movingLeft && selectedIndex > 0) {
                selectedIndex--;
                selectedIndex = (selectedIndex + numberOfButtons) % numberOfButtons;
                movingLeft = true;
                movingRight = false;
            }
        } else {
            // Both latches reset only when neither direction is active, so the next push moves
            // again.
            movingLeft = false;
            movingRight = false;
        }
    }

    //checks the given axis on any gamepad
    bool AnyGamePadAxis(string axis) {
        bool result = false;

        if(axis == "moveRight")
        {
            result = MenuInputManager.MoveRight(-1);

        }
        else if( axis == "moveLeft")
        {
            result = MenuInputManager.MoveLeft(-1);
        }
        else if(axis == "interact")
        {
            result = MenuInputManager.Select(-1);
        }

        return result;
    }

    bool AnyGamePadAxisUp(string axis) {
        // Only interact has a separate release query; the move axes read the same as in
        // AnyGamePadAxis, and an unknown axis gives false.
        bool result = false;

        if (axis == "moveRight")
        {
            result = MenuInputManager.MoveRight(-1);

        }
        else if (axis == "moveLeft")
        {
            result = MenuInputManager.MoveLeft(-1);
        }
        else if (axis == "interact")
        {
            result = MenuInputManager.SelectUp(-1);
        }

        return result;
    }

    /// <summary>
    /// Edge detection per pad and action: true only on the call where the input turns on, then
    /// false until a call sees it off. An input released while nothing polls it stays latched.
    /// </summary>
    protected static bool GamePadAxis(string axis, int padIndex) {
        bool result = false;

        if (axis == "moveRight")
        {
            if (MenuInputManager.MoveRight(padIndex))
            {
                if (!pressedInputs[padIndex, 2])
                {
                    result = true;
                    pressedInputs[padIndex, 2] = true;
                }
            }
            else
            {
                pressedInputs[padIndex, 2] = false;
            }
        }
        else if (axis == "moveLeft")
        {
            if (MenuInputManager.MoveLeft(padIndex))
            {
                if (!pressedInputs[padIndex, 1])
                {
                    result = true;
                    pressedInputs[padIndex, 1] = true;
                }
            }
            else
            {
                pressedInputs[padIndex, 1] = false;
            }
        }
        else if (axis == "interact")
        {
            if (MenuInputManager.Select(padIndex))
            {
                if (!pressedInputs[padIndex, 0])
                {
                    result = true;
                    pressedInputs[padIndex, 0] = true;
                }
            }
            else
            {
                pressedInputs[padIndex, 0] = false;
            }
        }
        else if (axis == "back")
        {
            if (MenuInputManager.Back(padIndex))
            {
                if (!pressedInputs[padIndex, 3])
                {
                    result = true;
                    pressedInputs[padIndex, 3] = true;
                }
            }
            else
            {
                pressedInputs[padIndex, 3] = false;
            }
        }
        return result;
    }
}
