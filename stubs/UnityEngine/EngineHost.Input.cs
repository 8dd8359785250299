// Part of the stand-in for the Unity engine: host surface for input, layers, GUI and the log.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static List<string> log = new List<string>();
        public static List<string> guiDrawn = new List<string>();

        // Screen coordinates, origin bottom-left (like Input.mousePosition); mouse button 0.
        public static void PointerDown(Vector2 screenPos)
        {
            Input.pointer = screenPos;
            Input.held = Input.down = true;
        }

        public static void PointerMove(Vector2 screenPos) { Input.pointer = screenPos; }

        public static void PointerUp(Vector2 screenPos)
        {
            Input.pointer = Input.upPos = screenPos;
            Input.held = false;
            Input.up = true;
        }

        public static void KeyDown(KeyCode key) { if (Input.keys.Add(key)) Input.keysDown.Add(key); }
        public static void KeyUp(KeyCode key) { Input.keys.Remove(key); }

        public static void DefineLayer(int layer, string name) { LayerMask.names[layer] = name; }

        internal static void EndFrameRest()
        {
            Input.down = Input.up = false;
            Input.keysDown.Clear();
        }

        internal static void BeginGuiRest() { guiDrawn.Clear(); }

        internal static void ResetRest()
        {
            Input.Clear();
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            LayerMask.ResetNames();
            GUI.skin = null;
            GUI.color = Color.white;
            guiDrawn.Clear();
            log.Clear();
        }
    }
}
