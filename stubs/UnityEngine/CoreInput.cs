// Stand-in for the game engine's scripting API (UnityEngine): Input, KeyCode, Touch; the host sets what is held.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Reports what the host set between frames; a press stores the next frame number, so it reads
    /// as down only in the frame that follows.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, Plus = 43, D = 100, F = 102, M = 109, R = 114, S = 115, RightArrow = 275, LeftArrow = 276 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        // Held keys and buttons, with the frame each was pressed in ("Down" is true only then).
        static readonly Dictionary<object, int> held = new Dictionary<object, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] current = new Touch[0];

        static bool Down(object key) { int frame; return held.TryGetValue(key, out frame) && frame == Time.frameCount; }
        static void Set(object key, bool value)
        {
            if (!value) held.Remove(key);
            else if (!held.ContainsKey(key)) held[key] = Time.frameCount + 1;
        }

        public static bool GetKeyDown(KeyCode key) { return Down(key); }
        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            return Down(name == "+" ? KeyCode.Plus : Enum.TryParse(name, true, out key) ? key : KeyCode.None);
        }
        public static bool GetButtonDown(string buttonName) { return Down(buttonName); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        /// <summary>
        /// Only the left button exists here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held.ContainsKey(-1); }
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }

        // The host's part, between frames: what the player holds from the next frame on.
        public static void SetKey(KeyCode key, bool isHeld) { Set(key, isHeld); }
        public static void SetButton(string buttonName, bool isHeld) { Set(buttonName, isHeld); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetMouse(bool isHeld, Vector3 position) { Set(-1, isHeld); mousePosition = position; }
        public static void SetTouches(params Touch[] newTouches) { current = newTouches ?? new Touch[0]; }
        internal static void Clear()
        {
            held.Clear();
            axes.Clear();
            current = new Touch[0];
            mousePosition = default(Vector3);
        }
    }
}
