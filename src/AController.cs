/*
 * Gives every controller type one polling model: each control reads its hardware value lazily, the
 * first time any of its properties is asked for in a frame, and caches it until the frame ends.
 * Subclasses supply only the raw reads through the abstract Get methods, plus connection state and
 * vibration. An Update method compares the fresh read with the value cached from the previous read
 * to derive one-frame Down and Up edges, then sets that control's Updated flag. A coroutine
 * started from Update clears every flag at end of frame, so the next frame's first read polls
 * again.
 */
using UnityEngine;
using System.Collections;

public abstract class AController : MonoBehaviour
{
    public enum VibrationPattern { None, ShortRepeat, LongRepeat }
    /// <summary>
    /// Set only through Init; MacController builds its axis names from it as Index + 1.
    /// </summary>
    private int index;
	protected float pause = 0.2f;
	protected float shortRepeat = .2f;
	protected float longRepeat = 1f;

    /// <summary>
    /// Callers invoke this right after AddComponent, so the index is set before any control is
    /// read.
    /// </summary>
    public virtual void Init(int index)
    {
        this.index = index;
    }

	/*Unity Engine Methods*/
    protected virtual void Update()
    {
        // One coroutine is started per frame. A subclass override that skips base.Update never
        // starts it, so the Updated flags stay true and every control keeps returning its first
        // cached value.
        StartCoroutine(resetUpdates());
    }

    private IEnumerator resetUpdates()
    {
        // Waiting for end of frame lets every script read the same cached values throughout this
        // frame. Only after that are the flags cleared, so the next frame's first read polls the
        // hardware again.
        yield return new WaitForEndOfFrame();
        AUpdated = false;
        BUpdated = false;
        XUpdated = false;
        YUpdated = false;
		RBumpUpdated = false;
		LBumpUpdated = false;
		StartUpdated = false;
		BackUpdated = false;
		LStickUpdated = false;
		RStickUpdated = false;
		LTriggerUpdated = false;
		RTriggerUpdated = false;
    }

	/*Controls*/ 
    //GETTERS
    public int Index{ get { return index; } }

	//required by all controllers 
    private bool XUpdated;
    /// <summary>
    /// Down is true only in the frame whose first read finds the button pressed while the previous
    /// read found it released. The comparison is against the last frame in which the button was
    /// read, so a frame where nobody reads the button does not advance its edge state.
    /// </summary>
    public bool XButtonDown
    {
        get
        {
            if (!XUpdated) UpdateX();
            return XDown;
        }
    }
	public bool XButton{
		get{
			if(!XUpdated) UpdateX();
			return X;
		}
	}
    public bool XButtonUp
    {
        get
        {
            if (!XUpdated) UpdateX();
            return XUp;
        }
    }
    /// <summary>
    /// X holds the last raw read and is the baseline that the next UpdateX compares against.
    /// </summary>
    private bool XDown, X, XUp;

    //required by all controllers
    private bool YUpdated;
    public bool YButtonDown
    {
        get
        {
            if (!YUpdated) UpdateY();
            return YDown;
        }
    }public bool YButton{
		get{
			if(!YUpdated) UpdateY();
			return Y;
		}
	}public bool YButtonUp{
        get
        {
            if (!YUpdated) UpdateY();
            return YUp;
        }
    }
    private bool YDown, Y, YUp;

    //required by all Controllers
    private bool BUpdated;
    public bool BButtonDown{
		get{
			if(!BUpdated) UpdateB();
			return BDown;
		}
	}public bool BButton{
		get{
			if(!BUpdated) UpdateB();
			return B;
		}
	}public bool BButtonUp{
        get
        {
            if (!BUpdated) UpdateB();
            return BUp;
        }
    }
    private bool BDown, B, BUp;

    //required by all Controllers
    private bool AUpdated;
    public bool AButtonDown
    {
        get
        {
            if (!AUpdated) UpdateA();
            return ADown;
        }
    }public bool AButton{
		get{
			if(!AUpdated) UpdateA();
			return A;
		}
	}public bool AButtonUp
    {
        get
        {
            if (!AUpdated) UpdateA();
            return AUp;
        }
    }
    private bool ADown, A, AUp;

    //Not every Controller has this button
    private bool RBumpUpdated;
    public bool RightBumperDown
    {
        get
        {
            if (!RBumpUpdated) UpdateRBump();
            return RBumpDown;
        }
    }public bool RightBumper{
		get{
			if(!RBumpUpdated) UpdateRBump();
			return RBump;
		}
	}public bool RightBumperUp{
        get
        {
            if (!RBumpUpdated) UpdateRBump();
            return RBumpUp;
        }
    }
	private bool RBumpDown, RBump, RBumpUp;

	//Not every Controller has this button
	private bool LBumpUpdated;
	public bool LeftBumperDown
	{
		get
		{
			if (!LBumpUpdated) UpdateLBump();
			return LBumpDown;
		}
	}public bool LeftBumper{
		get{
			if(!LBumpUpdated) UpdateLBump();
			return LBump;
		}
	}public bool LeftBumperUp{
		get
		{
			if (!LBumpUpdated) UpdateLBump();
			return LBumpUp;
		}
	}
	private bool LBumpDown, LBump, LBumpUp;

	//Not every Controller has this button
	private bool StartUpdated;
	public bool StartButtonDown{
		get{
			if(!StartUpdated) UpdateStart();
			return StartDown;
		}
	}public bool StartButton{
		get{
			if(!StartUpdated) UpdateStart();
			return Start;
		}
	}public bool StartButtonUp{
		get{
			if(!StartUpdated) UpdateStart();
			return StartUp;
		}
	}
	private bool StartDown, Start, StartUp;

	//Not every Controller has this button
	private bool BackUpdated;
	public bool BackButtonDown{
		get{
			if(!BackUpdated) UpdateBack();
			return BackDown;
		}
	}public bool BackButton{
		get{
			if(!BackUpdated) UpdateBack();
			return Back;
		}
	}public bool BackButtonUp{
		get{
			if(!BackUpdated) UpdateBack();
			return BackUp;
		}
	}
	private bool BackDown, Back, BackUp;

	/// <summary>
	/// Sticks keep no previous value, so they expose no Down or Up edges; the flag only limits them
	/// to one read per frame.
	/// </summary>
	private bool LStickUpdated;
    public Vector2 LeftStick
    {
        get{
			if(!LStickUpdated) UpdateLStick();
			return LStick;
		}
    }
    private Vector2 LStick = Vector2.zero;

    private bool RStickUpdated;
    public Vector2 RightStick
    {
        get
        {
            if (!RStickUpdated) UpdateRStick();
            return RStick;
        }
    }
    private Vector2 RStick = Vector2.zero;

	//Not every controller has this button
	private bool LTriggerUpdated;
	/// <summary>
	/// Trigger edges come from the analog value crossing zero, see UpdateLTrigger. LeftTrigger
	/// returns the raw float, and Pressed is true whenever that value is above 0.
	/// </summary>
	public bool LeftTriggerDown{
		get{
			if(!LTriggerUpdated) UpdateLTrigger();
			return LTriggerDown;
		}
	}public float LeftTrigger{
		get{
			if(!LTriggerUpdated) UpdateLTrigger();
			return LTrigger;
		}
	}public bool LeftTriggerPressed{
		get{
			if(!LTriggerUpdated) UpdateLTrigger();
			return LTriggerPressed;
		}
	}public bool LeftTriggerUp{
		get{
			if(!LTriggerUpdated) UpdateLTrigger();
			return LTriggerUp;
		}
	}
	private bool LTriggerDown, LTriggerUp, LTriggerPressed;
	private float LTrigger;

	//Not every controller has this button
	private bool RTriggerUpdated;
	public bool RightTriggerDown{
		get{
			if(!RTriggerUpdated) UpdateRTrigger();
			return RTriggerDown;
		}
	}public float RightTrigger{
		get{
			if(!RTriggerUpdated) UpdateRTrigger();
			return RTrigger;
		}
	}public bool RightTriggerPressed{
		get{
			if(!RTriggerUpdated) UpdateRTrigger();
			return RTriggerPressed;
		}
	}public bool RightTriggerUp{
		get{
			if(!RTriggerUpdated) UpdateRTrigger();
			return RTriggerUp;
		}
	}
	private bool RTriggerDown, RTriggerUp, RTriggerPressed;
	private float RTrigger;

	/*Abstract*/
	//Determines if a controller is connected
	public abstract bool IsConnected{ get; }

	//Methods control what button is pressed on the different controllers 
	protected abstract bool GetX();
	protected abstract bool GetY();
	protected abstract bool GetB();
	protected abstract bool GetA();
	protected abstract bool GetRBump();
	protected abstract bool GetLBump();
	protected abstract bool GetStart();
	protected abstract bool GetBack();
	/// <summary>
	/// Stick reads are returned unchanged, so any dead zone or scaling is up to the subclass.
	/// </summary>
	protected abstract Vector2 GetLStick();
	protected abstract Vector2 GetRStick();
	protected abstract float GetLTrigger();
	protected abstract float GetRTrigger();

	//Determines how the controller reacts during vibration
	public abstract void Vibrate(float duration, float intensity, VibrationPattern pattern = VibrationPattern.None);

	/*Getters*/
    private void UpdateX()
    {
        if (!XUpdated)
        {
            // The edges are derived before X is overwritten. For reads false, true, true, XDown is
            // true only on the second read and XUp stays false; a later false read sets XUp for
            // that frame.
            bool x = GetX();
            XDown = x == true && X == false;
            XUp = x == false && X == true;
            X = x;
            XUpdated = true;
        }
    }
    private void UpdateY()
    {
        if (!YUpdated)
        {
            bool y = GetY();
            YDown = y == true && Y == false;
            YUp = y == false && Y == true;
            Y = y;
            YUpdated = true;
        }
    }
    private void UpdateB()
    {
        if (!BUpdated)
        {
            bool b = GetB();
            BDown = b == true && B == false;
            BUp = b == false && B == true;
            B = b;
            BUpdated = true;
        }
    }
    private void UpdateA()
    {
        if (!AUpdated)
        {
            bool a = GetA();
            ADown = a == true && A == false;
            AUp = a == false && A == true;
            A = a;
            AUpdated = true;
        }

    }
    private void UpdateRBump()
    {
        if (!RBumpUpdated)
        {
            bool rbump = GetRBump();
            RBumpDown = rbump == true && RBump == false;
            RBumpUp = rbump == false && RBump == true;
            RBump = rbump;
            RBumpUpdated = true;
        }
    }
	private void UpdateLBump()
	{
		if (!LBumpUpdated)
		{
			bool lbump = GetLBump();
			LBumpDown = lbump == true && LBump == false;
			LBumpUp = lbump == false && LBump == true;
			LBump = lbump;
			LBumpUpdated = true;
		}
	}
	private void UpdateStart()
	{
		if (!StartUpdated)
		{
			bool start = GetStart();
			StartDown = start == true && Start == false;
			StartUp = start == false && Start == true;
			Start = start;
			StartUpdated = true;
		}
	}
	private void UpdateBack()
	{
		if (!BackUpdated)
		{
			bool back = GetBack();
			BackDown = back == true && Back == false;
			BackUp = back == false && Back == true;
			Back = back;
			BackUpdated = true;
		}
	}
    /// <summary>
    /// No edge state, so there is no previous value to compare against here.
    /// </summary>
    private void UpdateLStick()
    {
        LStick = GetLStick();
        LStickUpdated = true;
    }

    private void UpdateRStick()
    {
        RStick = GetRStick();
        RStickUpdated = true;
    }

	private void UpdateLTrigger()
	{
		// With reads 0.5, 0.8 and 0, the first sets Down and Pressed, the second only Pressed, and
		// the third sets Up and clears Pressed. Up needs a reading of exactly 0, while Down and
		// Pressed need one above 0.
		LTrigger = GetLTrigger();
		LTriggerDown = LTrigger > 0f && !LTriggerPressed;
		LTriggerUp = LTrigger == 0f && LTriggerPressed;
		LTriggerPressed = LTrigger > 0;
		LTriggerUpdated = true;
	}
	private void UpdateRTrigger()
	{
		RTrigger = GetRTrigger();
		RTriggerDown = RTrigger > 0f && !RTriggerPressed;
		RTriggerUp = RTrigger == 0f && RTriggerPressed;
		RTriggerPressed = RTrigger > 0;
		RTriggerUpdated = true;
	}
}
