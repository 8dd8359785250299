// Part of the stand-in for the Unity engine: Camera projection (screen origin bottom-left).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float[] cullDistances = new float[32];

        // Every camera sees 60 degrees from top to bottom; rays start 0.1 in front of it.
        const float fieldOfView = 60f, nearClipPlane = 0.1f;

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

        // Half the view size at that distance.
        Vector2 HalfSize(float dist)
        {
            float h = dist * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * Screen.width / Screen.height, h);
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

        // Starts on the near plane and leaves from the camera position.
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 start = ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, nearClipPlane));
            return new Ray(start, start - transform.position);
        }
    }
}
