// Stand-in for the XInput gamepad driver (a device): no pad is connected unless the host says so.
// The host presses buttons and holds sticks; the game reads them back with GetState.
using System;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder;
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            public float X, Y;
        }

        public StickValue Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    /// <summary>A snapshot of one pad; the default value is a pad that is not connected.</summary>
    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        static readonly GamePadState[] pads = new GamePadState[4];
        static readonly float[,] motors = new float[4, 2];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState state = pads[(int)playerIndex];
            return state.IsConnected ? state : new GamePadState();
        }

        /// <summary>Remembers the motor speeds and prints each change, as a player feels it.</summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            if (motors[(int)playerIndex, 0] != leftMotor || motors[(int)playerIndex, 1] != rightMotor)
                Console.WriteLine(string.Format("Pad {0} rumbles {1:0.##}, {2:0.##}", (int)playerIndex + 1, leftMotor, rightMotor));
            motors[(int)playerIndex, 0] = leftMotor;
            motors[(int)playerIndex, 1] = rightMotor;
        }

        // ---- the host's side; pads count from 1 ----

        /// <summary>Pads 1 to count report connected from now on, the others not.</summary>
        public static void Connect(int count)
        {
            for (int i = 0; i < pads.Length; i++) pads[i].IsConnected = i < count;
        }

        /// <summary>button: A, B, X, Y, Start, Back, LB, RB, LT, RT.</summary>
        public static void SetButton(int pad, string button, bool down)
        {
            ButtonState state = down ? ButtonState.Pressed : ButtonState.Released;
            ref GamePadState p = ref pads[pad - 1];
            switch (button)
            {
                case "A": p.Buttons.A = state; break;
                case "B": p.Buttons.B = state; break;
                case "X": p.Buttons.X = state; break;
                case "Y": p.Buttons.Y = state; break;
                case "Start": p.Buttons.Start = state; break;
                case "Back": p.Buttons.Back = state; break;
                case "LB": p.Buttons.LeftShoulder = state; break;
                case "RB": p.Buttons.RightShoulder = state; break;
                case "LT": p.Triggers.Left = down ? 1f : 0f; break;
                case "RT": p.Triggers.Right = down ? 1f : 0f; break;
                default: throw new ArgumentException("unknown gamepad button: " + button);
            }
        }

        /// <summary>Holds the left or right thumb stick at x, y (each -1..1).</summary>
        public static void SetStick(int pad, bool left, float x, float y)
        {
            GamePadThumbSticks.StickValue value = new GamePadThumbSticks.StickValue { X = Math.Clamp(x, -1f, 1f), Y = Math.Clamp(y, -1f, 1f) };
            if (left) pads[pad - 1].ThumbSticks.Left = value;
            else pads[pad - 1].ThumbSticks.Right = value;
        }
    }
}
