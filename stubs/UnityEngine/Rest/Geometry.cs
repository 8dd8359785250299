// Part of the stand-in for the Unity engine: Rect, Bounds, Ray, RaycastHit and Color.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0:0.00}, {1:0.00} size {2:0.00} x {3:0.00}]", x, y, width, height);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
        public void SetMinMax(Vector3 a, Vector3 b) { extents = (b - a) * 0.5f; center = a + extents; }

        public override string ToString() { return "box at " + center + " half size " + extents; }
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
        public override string ToString() { return "ray from " + o + " towards " + d; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }

        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color && this == (Color)o; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "color {0:0.00} {1:0.00} {2:0.00} alpha {3:0.00}", r, g, b, a); }
    }
}
