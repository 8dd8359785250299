// Part of the stand-in for the Unity engine: Transform hierarchy and poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation. In Unity, lossyScale is taken
        /// from the whole world matrix, so a rotated child under a non-uniformly scaled parent gets
        /// a different value there. The two agree when no parent is rotated or all scales are
        /// uniform.
        /// </summary>
        public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        static Vector3 Div(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }

        // Moves along the transform's own axes.
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                Transform p = IsNull(value) ? null : value;
                if (ReferenceEquals(p, parentT)) return;
                for (Transform t = p; t != null; t = t.parentT)
                    if (ReferenceEquals(t, this)) { Debug.LogError("Transform.parent: " + name + " would be under itself, left where it is"); return; }
                Vector3 wp = position, ws = lossyScale;
                Quaternion wr = rotation;
                SetParentRaw(p);
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
                Engine.SyncTree(go);
            }
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // Finds a child by name, or a descendant by a path like "a/b".
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if ((object)t == null) return null;
            }
            return t;
        }
    }
}
