// Stand-in for the Unity engine's physics, plainly: bodies store their values and move only when told;
// colliders overlap by their bounds; nothing is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public Vector2 worldCenterOfMass
        {
            get { return position; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }

        public void MovePosition(Vector2 p)
        {
            // The body moves at once; Unity applies MovePosition during the next physics step.
            position = p;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 p)
        {
            transform.position = p;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        protected virtual Vector2 Size
        {
            get { return Vector2.zero; }
        }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // Unity scales a circle's radius by the larger of |x| and |y| scale, whereas this
                // stub scales each axis of the circle's box on its own.
                var size = new Vector3(Size.x * Mathf.Abs(s.x), Size.y * Mathf.Abs(s.y), 0);
                return new Bounds(transform.position, size);
            }
        }

        public bool IsTouching(Collider2D collider)
        {
            if (collider == null || !isActiveAndEnabled || !collider.isActiveAndEnabled) return false;
            if (Physics2D.AreIgnored(this, collider)) return false;
            // Here, whether two colliders touch depends only on how their bounds overlap right
            // now; Unity answers from the contacts of the last physics step.
            return bounds.Intersects(collider.bounds);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        protected override Vector2 Size
        {
            get { return size; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        protected override Vector2 Size
        {
            get { return new Vector2(radius * 2, radius * 2); }
        }
    }



    public class AreaEffector2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) // host side
        {
            this.collider = collider;
        }

        public Collider2D collider { get; private set; }

        public Transform transform
        {
            get { return collider.transform; }
        }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask {value = value};
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        private static readonly List<KeyValuePair<Collider2D, Collider2D>> Ignored =
            new List<KeyValuePair<Collider2D, Collider2D>>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            Ignored.RemoveAll(p => p.Key == collider1 && p.Value == collider2 || p.Key == collider2 && p.Value == collider1);
            if (ignore) Ignored.Add(new KeyValuePair<Collider2D, Collider2D>(collider1, collider2));
        }

        internal static bool AreIgnored(Collider2D a, Collider2D b)
        {
            return Ignored.Any(p => p.Key == a && p.Value == b || p.Key == b && p.Value == a);
        }

        /// <summary>The first collider on the mask's layers whose bounds the ray crosses (slab test).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            var bestT = distance;
            var dir = direction.normalized;
            foreach (var c in EngineLoop.AllComponents().OfType<Collider2D>())
            {
                if (!c.isActiveAndEnabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                float tMin = 0, tMax = bestT;
                if (!Slab(origin.x, dir.x, b.min.x, b.max.x, ref tMin, ref tMax) ||
                    !Slab(origin.y, dir.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
                bestT = tMin;
                best = new RaycastHit2D {collider = c, point = origin + dir * tMin};
            }
            return best;
        }

        private static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Mathf.Abs(d) < 1e-8f) return o >= min && o <= max;
            var t1 = (min - o) / d;
            var t2 = (max - o) / d;
            tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
            tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            return tMin <= tMax;
        }

        internal static void ResetForHost()
        {
            Ignored.Clear();
        }
    }
}
