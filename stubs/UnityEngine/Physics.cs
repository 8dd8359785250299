// Part of the stand-in for the Unity engine: layers, box colliders and raycasts against them.
using System;

namespace UnityEngine
{
    // Layer names are only those the host defines; an unknown name gives -1.
    public static class LayerMask
    {
        internal static readonly string[] names = new string[32];

        internal static void ResetNames() { Array.Clear(names, 0, names.Length); }

        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Distance along the (unit) ray to the surface; no hit from inside.
        internal virtual bool Intersect(Ray ray, out float distance)
        {
            distance = 0; return false;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            float d;
            if (this == null || !enabled || !Intersect(ray, out d) || d > distance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(d), distance = d };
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

        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0;
            // The map to local space is affine, so the ray parameter stays the world distance.
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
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
                if (t1 > tNear) tNear = t1;
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return false;
            }
            if (tNear < 0) return false;
            distance = tNear;
            return true;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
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
