// Part of the stand-in for the Unity engine: ParticleSystem whose particles fall straight down and collide.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct CollisionEvent
        {
            public Vector3 intersection { get; set; }
        }

        readonly List<int> emitted = new List<int>();   // frame of each particle not yet reported
        GameObject current;
        CollisionEvent currentEvent;

        // Particles come only from Emit, so playing and stopping change nothing.
        public void Play() { }
        public void Stop() { }
        public void Emit(int count) { for (int i = 0; i < count; i++) emitted.Add(Time.frameCount); }

        // One event while OnParticleCollision is being sent, none otherwise.
        public int safeCollisionEventSize { get { return current != null ? 1 : 0; } }

        // Filled only while OnParticleCollision is being sent for `other`.
        public int GetCollisionEvents(GameObject other, CollisionEvent[] events)
        {
            if (current == null || other != current || events == null || events.Length == 0) return 0;
            events[0] = currentEvent;
            return 1;
        }

        // Each particle emitted in an earlier frame falls straight down from the system; one that lands
        // on a collider reports that collision, one that hits nothing is gone.
        void Update()
        {
            int n = emitted.RemoveAll(f => f < Time.frameCount);
            for (int i = 0; i < n && this != null && gameObject.activeInHierarchy; i++)
            {
                RaycastHit hit;
                if (!Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, float.PositiveInfinity, ~0)) continue;
                current = hit.collider.gameObject;
                currentEvent = new CollisionEvent { intersection = hit.point };
                try { Engine.Send(gameObject, "OnParticleCollision", current, false); }
                finally { current = null; }
            }
        }
    }
}
