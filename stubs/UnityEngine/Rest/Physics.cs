// Part of the stand-in for the Unity engine: layers, box colliders and raycasts against them.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        static LayerMask() { ResetNames(); }

        internal static void ResetNames()
        {
            Array.Clear(names, 0, names.Length);
        }

        public int value { get; set; }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Distance along the (unit) ray to the surface and the world normal there; no hit from inside.
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero; return false;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            float d; Vector3 n;
            if (this == null || !enabled || !Intersect(ray, out d, out n) || d > distance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(d), normal = n, distance = d };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 e = size * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
                return b;
            }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            // The map to local space is affine, so the ray parameter stays the world distance.
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (float.IsNaN(o[i]) || float.IsNaN(d[i])) return false;
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tNear) { tNear = t1; axis = i; }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return false;
            }
            if (axis < 0 || tNear < 0) return false;
            Vector3 ln = Vector3.zero;
            ln[axis] = d[axis] > 0 ? -1f : 1f;
            normal = (transform.TransformPoint(center + ln) - transform.TransformPoint(center)).normalized;
            distance = tNear;
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // The nearest hit on a live, enabled box collider of an active object in the mask.
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (BoxCollider c in EngineHost.LiveOfType<BoxCollider>())
            {
                RaycastHit h;
                if (c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance)
                    && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            }
            return found;
        }
    }
}
