// Stand-in for the Unity engine's 2D physics. No physics engine: contacts reach OnTriggerEnter2D
// when the host's typed input says what hits what; casts test the active 2D colliders' bounds;
// a Rigidbody2D moves by its velocity under gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        internal virtual Vector2 Extents { get { return new Vector2(0.5f, 0.5f); } }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var e = Extents;
                return new Bounds((Vector2)transform.position, new Vector3(e.x * 2f * Mathf.Abs(s.x), e.y * 2f * Mathf.Abs(s.y), 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Extents { get { return size * 0.5f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Extents { get { return size * 0.5f; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Adds the impulse straight to velocity, as if the mass were 1, whereas Unity divides
            // the change by the body's mass.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.velocity += gravity * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
        }

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>The nearest active collider whose bounds, grown by the radius, the ray crosses.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            var d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                var b = c.bounds;
                if (!Slab(origin.x, d.x, b.min.x - radius, b.max.x + radius, out float t0x, out float t1x)) continue;
                if (!Slab(origin.y, d.y, b.min.y - radius, b.max.y + radius, out float t0y, out float t1y)) continue;
                float t0 = Mathf.Max(Mathf.Max(t0x, t0y), 0f), t1 = Mathf.Min(t1x, t1y);
                if (t0 > t1 || t0 > distance || t0 >= bestT) continue;
                bestT = t0;
                // The point is the circle's centre at the hit, not the contact on the collider's
                // surface as in Unity. Every shape is tested as its box bounds grown by the
                // radius, so circles and box corners are hit early.
                best = new RaycastHit2D { collider = c, distance = t0, point = origin + d * t0 };
            }
            return best;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return CircleCast(origin, 0f, direction, distance, layerMask);
        }

        static bool Slab(float o, float d, float min, float max, out float t0, out float t1)
        {
            if (Mathf.Abs(d) < 1e-8f)
            {
                t0 = float.MinValue; t1 = float.MaxValue;
                return o >= min && o <= max;
            }
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Mathf.Min(a, b); t1 = Mathf.Max(a, b);
            return true;
        }
    }
}
