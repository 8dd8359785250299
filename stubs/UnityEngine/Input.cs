// Part of the stand-in for the Unity engine: Input, KeyCode and Screen, fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Values are 0 to 2 here, unlike Unity's KeyCode, where Escape is 27, so casts to or from int
    /// differ.
    /// </summary>
    public enum KeyCode { Escape, UpArrow, DownArrow }

    public static class Input
    {
        internal static Vector2 pointer, upPos;
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        internal static void Clear()
        {
            pointer = upPos = Vector2.zero;
            held = down = up = false;
            keys.Clear(); keysDown.Clear();
        }

        public static Vector3 mousePosition { get { return pointer; } }
        /// <summary>
        /// Any button but 0 reads false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static bool GetKey(KeyCode k) { return keys.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
    }

    // Landscape is another name for LandscapeLeft.
    public enum ScreenOrientation { LandscapeLeft, LandscapeRight, Landscape = LandscapeLeft }

    // A fixed landscape screen of 1024 x 768 pixels.
    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }
}
