// Part of the stand-in for the Unity engine: immediate-mode GUI recorded in EngineHost.guiDrawn.
using System.Globalization;

namespace UnityEngine
{
    public class GUIStyle { }

    public class GUISkin : Object { }

    // GUI coordinates have their origin top-left; the host pointer is flipped to match.
    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static Color color { get; set; } = Color.white;

        static void Draw(string kind, string text) { EngineHost.guiDrawn.Add(kind + ":" + text); }
        static string Name(Texture t) { return t != null ? t.name : ""; }
        static Vector2 ToGui(Vector2 p) { return new Vector2(p.x, Screen.height - p.y); }

        public static void Box(Rect r, string text) { Draw("Box", text); }
        public static void Label(Rect r, string text) { Draw("Label", text); }
        public static void DrawTexture(Rect r, Texture image) { Draw("DrawTexture", Name(image)); }

        // True when the pointer went up inside the rect this frame.
        static bool Clicked(Rect r) { return Input.up && r.Contains(ToGui(Input.upPos)); }

        public static bool Button(Rect r, string text) { Draw("Button", text); return Clicked(r); }
        public static bool Button(Rect r, Texture image, GUIStyle style) { Draw("Button", Name(image)); return Clicked(r); }

        // The value under the pointer while it is held inside the rect, else the value given.
        public static float HorizontalSlider(Rect r, float value, float min, float max)
        {
            Vector2 p = ToGui(Input.pointer);
            if (Input.held && r.Contains(p) && r.width > 0)
                value = Mathf.Clamp(min + (p.x - r.x) / r.width * (max - min), Mathf.Min(min, max), Mathf.Max(min, max));
            Draw("HorizontalSlider", value.ToString(CultureInfo.InvariantCulture));
            return value;
        }
    }
}
