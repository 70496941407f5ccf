/*
 * Reads an Xbox gamepad through XInputDotNetPure for one player index. It refreshes a cached
 * GamePadState in Init and in every Update, and maps its buttons, sticks and triggers onto the
 * AController accessors. Vibrate starts a coroutine for each request. A shared counter lets a
 * newer request take over the motors, so an older coroutine neither cuts it off nor keeps pulsing.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure;

public class XboxController : AController
{
	private GamePadState state;
	/// <summary>
	/// Counts Vibrate calls. Each coroutine keeps the value from its own call and compares it with
	/// this counter to tell whether it is still the newest request.
	/// </summary>
	int vibrating = 0;

    public override bool IsConnected
    {
        get
        {
            // Reflects the state read at the last Init or Update, so it is only meaningful after
            // Init.
            return state.IsConnected;
        }
    }

    protected override bool GetA()
    {
        // A button reads true only in the Pressed state of the current snapshot.
        return state.Buttons.A.Equals(ButtonState.Pressed);
    }

    protected override bool GetB()
    {
        return state.Buttons.B.Equals(ButtonState.Pressed);
    }

    protected override bool GetX()
    {
        return state.Buttons.X.Equals(ButtonState.Pressed);
    }

    protected override bool GetY()
    {
        return state.Buttons.Y.Equals(ButtonState.Pressed);
    }

    protected override bool GetLBump()
    {
        return state.Buttons.LeftShoulder.Equals(ButtonState.Pressed);
    }

    protected override bool GetRBump()
    {
        return state.Buttons.RightShoulder.Equals(ButtonState.Pressed);
    }

    protected override bool GetBack()
    {
        return state.Buttons.Back.Equals(ButtonState.Pressed);
    }

    protected override bool GetStart()
    {
        return state.Buttons.Start.Equals(ButtonState.Pressed);
    }

    protected override Vector2 GetLStick()
    {
        Vector2 stick = Vector2.zero;
        stick.x = state.ThumbSticks.Left.X;
        stick.y = state.ThumbSticks.Left.Y;
        return stick;
    }

    protected override Vector2 GetRStick()
    {
        Vector2 stick = Vector2.zero;
        stick.x = state.ThumbSticks.Right.X;
        stick.y = state.ThumbSticks.Right.Y;
        return stick;
    }

    protected override float GetLTrigger()
    {
        return state.Triggers.Left;
    }

    protected override float GetRTrigger()
    {
        return state.Triggers.Right;
    }

    public override void Init (int index)
	{
		base.Init (index);
		// Reads the state immediately so that IsConnected is valid right after Init, which
		// MenuInputManager checks when it chooses a keyboard fallback.
		state = GamePad.GetState((PlayerIndex)Index);
	}

	protected override void Update ()
	{
		base.Update ();
		state = GamePad.GetState ((PlayerIndex)Index);
	}

    /// <summary>
    /// Vibrate the specified intensity and duration.
    /// </summary>
    /// <param name="intensity"> Intensity of the vibration between 0f - 1f </param>
    /// <param name="duration"> Duration in seconds </param>
    public override void Vibrate(float duration, float intensity, VibrationPattern pattern = VibrationPattern.None)
    {
        // For example, a first call runs with 1. A second call made before the first ends raises
        // the counter to 2, so the first coroutine sees that a newer request exists.
        vibrating++;
        StartCoroutine(vibrate(duration, intensity, vibrating, pattern));
    }

    private IEnumerator vibrate(float duration, float intensity, int numVibrating, VibrationPattern pattern)
    {
        switch (pattern)
        {
            case VibrationPattern.None:
                GamePad.SetVibration((PlayerIndex)Index, intensity, intensity);
                yield return new WaitForSeconds(duration);
                // Only the newest request switches the motors off, so an earlier, shorter
                // vibration does not end a later one early.
                if (vibrating <= numVibrating) 
                {
                    GamePad.SetVibration((PlayerIndex)Index, 0f, 0f);
                }
                break;
            case VibrationPattern.ShortRepeat:
                float time = 0f;
                // Starting off, the first step turns the motors on for shortRepeat, and later
                // steps alternate with pause.
                bool on = false;
                while(time < duration)
                {
                    // A newer request ends this loop at its next step and leaves the motors to
                    // that request.
                    if (numVibrating < vibrating) { break; }
                    if(on)
                    {
                        GamePad.SetVibration((PlayerIndex)Index, 0f, 0f);
                        on = false;
                        yield return new WaitForSeconds(pause);
                        // time adds up the requested waits, so the pattern can run past duration
                        // by up to one phase.
                        time += pause;
                    }
                    else
                    {
                        GamePad.SetVibration((PlayerIndex)Index, intensity, intensity);
                        on = true;
                        yield return new WaitForSeconds(shortRepeat);
                        time += shortRepeat;
                    }
                }
                if (numVibrating >= vibrating) {
                    GamePad.SetVibration((PlayerIndex)Index, 0f, 0f);
                }
                break;
            case VibrationPattern.LongRepeat:
                float longTime = 0f;
                // Starting with longOn true, the first step is a pause with the motors off, and on
                // phases of longRepeat follow.
                bool longOn = true;
                while (longTime < duration)
                {
                    if (numVibrating < vibrating) { break; }
                    if (longOn)
                    {
                        GamePad.SetVibration((PlayerIndex)Index, 0f, 0f);
                        longOn = false;
                        yield return new WaitForSeconds(pause);
                        longTime += pause;
                    }
                    else
                    {
                        GamePad.SetVibration((PlayerIndex)Index, intensity, intensity);
                        longOn = true;
                        yield return new WaitForSeconds(longRepeat);
                        longTime += longRepeat;
                    }
                }
                // As with the other patterns, a coroutine that has been superseded leaves the
                // motors running for the newer request.
                if (numVibrating >= vibrating)
                {
                    GamePad.SetVibration((PlayerIndex)Index, 0f, 0f);
                }
                break;
        }
    }

    //Sets vibration motors back to their neutral levels when the game is closed
    void OnApplicationQuit()
    {
        GamePad.SetVibration((PlayerIndex)Index, 0f, 0f);
    }
}
