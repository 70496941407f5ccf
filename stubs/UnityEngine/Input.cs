// Engine stand-in: keyboard, mouse, named axes and joystick names, fed by the host's script.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Members here count up from 0 in this order, unlike Unity's fixed key codes, so int casts
    /// give other values and Mouse0 + 1 is no key here instead of Mouse1.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Return, Escape, Space, Alpha1, Alpha2, Alpha3, Alpha4,
        A, B, D, E, F, M, N, R, S, T, V, W, UpArrow, DownArrow, RightArrow, LeftArrow,
        Semicolon, Equals, Backslash, LeftShift, Mouse0
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The joystick names the host reports (one per connected pad).</summary>
        public static string[] joystickNames = new string[0];

        public static Vector3 mousePosition { get; set; }

        // ---- the host's side ----

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        // ---- the game's side ----

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }

        /// <summary>
        /// An axis that is not set up returns 0 here, where Unity throws, and key axes jump
        /// straight to -1, 0 or 1 with none of Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float value) && value != 0f) return value;
            if (axisName == "Horizontal") return Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
            return value;
        }

        static float Keys(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }
    }
}
