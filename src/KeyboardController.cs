/*
 * Supplies AController's raw reads from fixed keyboard keys and always reports itself connected,
 * so it serves as the fallback when no pad is found. Every instance reads the same keys, whatever
 * its Index.
 */
using UnityEngine;

public class KeyboardController : AController
{
    public KeysInput Keys;
    public KeysDownInput KeysDown;
    public KeysUpInput KeysUp;
    /// <summary>
    /// An overload, not an override of Init(int). The callers shown call Init(int), so Keys,
    /// KeysDown and KeysUp stay null until this method is also called.
    /// </summary>
    public void Init()
    {
        Keys = new KeysInput();
        KeysDown = new KeysDownInput();
        KeysUp = new KeysUpInput();
    }

    /// <summary>
    /// Space also drives RBump, so one press raises edges on both A and RightBumper.
    /// </summary>
    protected override bool GetA()
    {
        return Input.GetKey(KeyCode.Space);
    }

    protected override bool GetB()
    {
        return Input.GetKey(KeyCode.Backspace);
    }

    /// <summary>
    /// Backspace also drives B, so B and Back always change together.
    /// </summary>
    protected override bool GetBack()
    {
        return Input.GetKey(KeyCode.Backspace);
    }

    /// <summary>
    /// Opposite keys cancel out, and diagonals are not normalized: W and D together give (1, 1),
    /// with a length of about 1.41.
    /// </summary>
    protected override Vector2 GetLStick()
    {
        Vector2 move = Vector2.zero;
        if (Input.GetKey(KeyCode.D))
            move += Vector2.right;
        if (Input.GetKey(KeyCode.A))
            move -= Vector2.right;
        if (Input.GetKey(KeyCode.W))
            move += Vector2.up;
        if (Input.GetKey(KeyCode.S))
            move -= Vector2.up;
        return move;
    }

    protected override Vector2 GetRStick()
    {
        Vector2 move = Vector2.zero;
        if (Input.GetKey(KeyCode.RightArrow))
            move += Vector2.right;
        if (Input.GetKey(KeyCode.LeftArrow))
            move -= Vector2.right;
        if (Input.GetKey(KeyCode.UpArrow))
            move += Vector2.up;
        if (Input.GetKey(KeyCode.DownArrow))
            move -= Vector2.up;
        return move;
    }

    protected override bool GetX()
    {
        return Input.GetKey(KeyCode.R);
    }

    /// <summary>
    /// R also drives X, so X and Y always change together.
    /// </summary>
    protected override bool GetY()
    {
        return Input.GetKey(KeyCode.R);
    }

    protected override bool GetLBump()
    {
        return Input.GetKey(KeyCode.LeftShift);
    }

    protected override bool GetRBump()
    {
        return Input.GetKey(KeyCode.Space);
    }

    /// <summary>
    /// Return gives a full 1 and also drives Start.
    /// </summary>
    protected override float GetLTrigger()
    {
        float trig = 0;
        if (Input.GetKey(KeyCode.Return))
            trig = 1;
        return trig;
    }

    protected override float GetRTrigger()
    {
        float trig = 0;
        if (Input.GetKey(KeyCode.F))
            trig = 1;
        return trig;
    }

    protected override bool GetStart()
    {
        return Input.GetKey(KeyCode.Return);
    }

    public override bool IsConnected
    {
        get { return true; }
    }

    /// <summary>
    /// Empty, so rumble requests are dropped.
    /// </summary>
    public override void Vibrate(float duration, float intensity, VibrationPattern pattern = VibrationPattern.None) { }

    /// <summary>
    /// Index-by-KeyCode wrappers over Input.GetKeyDown, GetKey and GetKeyUp, for keys outside the
    /// controller mapping.
    /// </summary>
    public class KeysDownInput
    {
        public bool this[KeyCode key]
        {
            get { return Input.GetKeyDown(key); }
        }
    }
    public class KeysInput
    {
        public bool this[KeyCode key]
        {
            get { return Input.GetKey(key); }
        }
    }
    public class KeysUpInput
    {
        public bool this[KeyCode key]
        {
            get { return Input.GetKeyUp(key); }
        }
    }
}
