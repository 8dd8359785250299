// Part of the stand-in for the Unity engine: Input, KeyCode and Screen, fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0 }

    public static class Input
    {
        internal static Vector2 pointer, upPos;
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        internal static void Clear()
        {
            pointer = upPos = Vector2.zero;
            held = down = up = false;
            keys.Clear(); keysDown.Clear(); keysUp.Clear();
        }

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static bool GetKey(KeyCode k) { return k == KeyCode.Mouse0 ? held : keys.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return k == KeyCode.Mouse0 ? down : keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return k == KeyCode.Mouse0 ? up : keysUp.Contains(k); }
    }

    // Landscape is another name for LandscapeLeft.
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public static class SleepTimeout
    {
        public const int NeverSleep = int.MaxValue;
        public const int SystemSetting = 0;
    }

    public static class Screen
    {
        internal static int w = 1024, h = 768;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
