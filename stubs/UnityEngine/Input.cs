// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase (Unity engine): the keys, mouse
// button 0 and touches the host feeds; the down/up flags last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The members are numbered 0, 1, 2 and so on in order, not with Unity's KeyCode values, so
    /// casts between int and KeyCode give different results than in Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Menu,
        Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        internal int id;
        internal TouchPhase ph;
        internal Vector2 pos;
        public TouchPhase phase { get { return ph; } }
        public Vector2 position { get { return pos; } }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static Vector3 mousePos;
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && mouseUp; }
        public static Vector3 mousePosition { get { return mousePos; } }
        public static bool anyKey { get { return held.Count > 0 || mouseHeld; } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int i) { return touches[i]; }

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); touches.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePos = Vector3.zero;
        }
    }
}
