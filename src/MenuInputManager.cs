using UnityEngine;

/// <summary>
/// Holds one controller per player slot and answers menu queries for one slot or for any slot.
/// </summary>
public class MenuInputManager : MonoBehaviour
{
    private static bool isMac = false;

    private static AController[] playerControllers = null;

    void Awake()
    {
        // Runs first so isMac is set before the loop picks a controller type. Platforms other than
        // Windows and OSX leave it false and get the XInput controller.
        DeterminePlatform();

        playerControllers = new AController[4];

        // Every one of the four slots ends up holding a controller, so the queries below can index
        // any slot from 0 to 3 without a null check.
        for (int i = 0; i < playerControllers.Length; i++)
        {
            if (!isMac)
            {
                playerControllers[i] = gameObject.AddComponent<XboxController>();
                playerControllers[i].Init(i);
            }
            else
            {
                playerControllers[i] = gameObject.AddComponent<MacController>();
                playerControllers[i].Init(i);
            }

            // This relies on Init having already read the pad state. A pad that is not connected
            // during Awake keeps the keyboard for this scene.
            if (!playerControllers[i].IsConnected)
            {
                // Unity destroys the component at the end of the frame. The slot is reassigned
                // straight away, so the old component is never read again.
                Destroy(playerControllers[i]);

                playerControllers[i] = gameObject.AddComponent<KeyboardController>();
                playerControllers[i].Init(i);
            }
        }

    }

    /// <summary>
    /// Determines the platform and sets the current platform bool accordingly.
    /// </summary>
    private static void DeterminePlatform()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            isMac = false;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            isMac = true;
        }
    }

    #region Input Checks

    /// <summary>
    /// Checks to see if the Select button is pressed
    /// </summary>
    /// <returns><c>true</c>, if Select button is pressed, <c>false</c> otherwise.</returns>
    /// <param name="index">The gamepad index to check, use -1 for any</param>
    public static bool Select(int index)
    {
        // Any negative index means "any slot". An index of 4 or more throws. If Awake has not run
        // yet, the array is null.
        if (index < 0)
        {
            foreach (AController controller in playerControllers)
            {
                if (controller.AButton == true)
                    return true;
            }
        }
        else
        {
            return playerControllers[index].AButton;
        }
        return false;
    }

    public static bool SelectUp(int index)
    {
        if (index < 0)
        {
            foreach (AController controller in playerControllers)
            {
                if (controller.AButtonUp == true)
                    return true;
            }
        }
        else
        {
            return playerControllers[index].AButtonUp;
        }
        return false;
    }

    public static bool BackUp(int index)
    {
        if (index < 0)
        {
            foreach (AController controller in playerControllers)
            {
                if (controller.BButtonUp == true)
                    return true;
            }
        }
        else
        {
            return playerControllers[index].BButtonUp;
        }
        return false;
    }

    /// <summary>
    /// Checks to see if the Back button is pressed
    /// </summary>
    /// <returns><c>true</c>, if Back button is pressed, <c>false</c> otherwise.</returns>
    /// <param name="index">The gamepad index to check, use -1 for any</param>
    public static bool Back(int index)
    {
        if (index < 0)
        {
            foreach (AController controller in playerControllers)
            {
                if (controller.BButton == true)
                    return true;
            }
        }
        else
        {
            return playerControllers[index].BButton;
        }
        return false;
    }

    /// <summary>
    /// Checks to see if the left stick is pushed right
    /// </summary>
    /// <returns><c>true</c>, if the left stick is pushed right, <c>false</c> otherwise.</returns>
    /// <param name="index">The gamepad index to check, use -1 for any</param>
    public static bool MoveRight(int index)
    {
        if (index < 0)
        {
            foreach (AController controller in playerControllers)
            {
                // With index -1, pushing the stick down also counts as right. A single index
                // checks only x.
                if (controller.LeftStick.x > 0.5f || controller.LeftStick.y < -0.5f)
                    return true;
            }
        }
        else
        {
            return playerControllers[index].LeftStick.x > 0.5f;
        }
        return false;
    }

    /// <summary>
    /// Checks to see if the left stick is pushed left
    /// </summary>
    /// <returns><c>true</c>, if the left stick is pushed left, <c>false</c> otherwise.</returns>
    /// <param name="index">The gamepad index to check, use -1 for any</param>
    public static bool MoveLeft(int index)
    {
        if (index < 0)
        {
            foreach (AController controller in playerControllers)
            {
                // With index -1, pushing the stick up also counts as left. A single index checks
                // only x.
                if (controller.LeftStick.x < -0.5f || controller.LeftStick.y > 0.5f)
                    return true;
            }
        }
        else
        {
            return playerControllers[index].LeftStick.x < -0.5f;
        }
        return false;
    }

    #endregion
}
