// Part of the stand-in for the Unity engine: Rect, Bounds, Ray, RaycastHit and Color.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } }

        // Grows the box to hold the point.
        public void Encapsulate(Vector3 p)
        {
            Vector3 lo = Vector3.Min(center - extents, p), hi = Vector3.Max(center + extents, p);
            extents = (hi - lo) * 0.5f;
            center = lo + extents;
        }
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } }
        public Vector3 direction { get { return d; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Settable here, while Unity's RaycastHit.collider is read-only.
        /// </summary>
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }
    }
}
