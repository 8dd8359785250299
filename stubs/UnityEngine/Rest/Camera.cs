// Part of the stand-in for the Unity engine: Camera projection (screen origin bottom-left).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float[] cullDistances = new float[32];

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Like Unity, reading gives a copy; assign the array back to change it.
        public float[] layerCullDistances
        {
            get { return (float[])cullDistances.Clone(); }
            set { Array.Copy(value, cullDistances, Math.Min(32, value.Length)); }
        }

        // The first enabled, active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineHost.LiveOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        // Half the view size at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfSize(float dist)
        {
            float h = orthographic ? orthographicSize : dist * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 hs = HalfSize(l.z);
            return new Vector3(0.5f + l.x / (2f * hs.x), 0.5f + l.y / (2f * hs.y), l.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 hs = HalfSize(v.z);
            Vector3 l = new Vector3((v.x - 0.5f) * 2f * hs.x, (v.y - 0.5f) * 2f * hs.y, v.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // Starts on the near plane; perspective rays leave from the camera position.
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 start = ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : start - transform.position;
            return new Ray(start, dir);
        }
    }
}
