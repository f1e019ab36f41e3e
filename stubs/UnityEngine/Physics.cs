// Stand-in for the engine's Physics (UnityEngine): raycasts, trigger messages and rigidbody motion.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // The project's layer collision matrix: pairs of layers that never touch.
        static HashSet<int> ignoredLayers = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add(Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2));
        }

        // Pairs that overlapped at the last step, either order.
        static HashSet<Pair> overlapping = new HashSet<Pair>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            if (direction == Vector3.zero) return false;

            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType(typeof(Collider)))
            {
                // Triggers are left out, as with the engine's default query setting.
                if (!IsLive(collider) || collider.isTrigger) continue;
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;

                float distance;
                Vector3 normal;
                if (collider.Raycast(origin, direction, out distance, out normal)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                    hitInfo.point = origin + direction * distance;
                    hitInfo.normal = normal;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        /// <summary>
        /// One physics step: moves the non-kinematic rigidbodies, then sends OnTriggerExit, OnTriggerEnter
        /// and OnTriggerStay for every trigger overlap that involves a Rigidbody.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                if (body != null && body.gameObject.activeInHierarchy) body.Step(step);
            }

            List<Shape> shapes = new List<Shape>();
            foreach (Collider collider in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!IsLive(collider)) continue;
                Rigidbody body = collider.attachedRigidbody;
                if (body != null && !body.detectCollisions) continue;
                Shape shape = new Shape { collider = collider, body = body };
                collider.GetBounds(out shape.min, out shape.max);
                shapes.Add(shape);
            }

            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i];
                    Shape b = shapes[j];
                    if (!a.collider.isTrigger && !b.collider.isTrigger) continue;
                    if (a.body == null && b.body == null) continue;
                    // Colliders of one body do not touch each other.
                    if (a.body != null && ReferenceEquals(a.body, b.body)) continue;
                    int la = a.collider.gameObject.layer, lb = b.collider.gameObject.layer;
                    if (ignoredLayers.Contains(Mathf.Min(la, lb) * 32 + Mathf.Max(la, lb))) continue;
                    if (Overlap(a, b)) now.Add(new Pair(a.collider, b.collider));
                }
            }

            List<Pair> exits = new List<Pair>();
            List<Pair> enters = new List<Pair>();
            List<Pair> stays = new List<Pair>();
            foreach (Pair pair in overlapping)
            {
                if (!now.Contains(pair)) exits.Add(pair);
            }
            foreach (Pair pair in now)
            {
                if (overlapping.Contains(pair)) stays.Add(pair);
                else enters.Add(pair);
            }
            overlapping = now;

            foreach (Pair pair in exits) Send(pair, "OnTriggerExit");
            foreach (Pair pair in enters) Send(pair, "OnTriggerEnter");
            foreach (Pair pair in stays) Send(pair, "OnTriggerStay");
        }

        static bool IsLive(Collider collider)
        {
            return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        static bool Overlap(Shape a, Shape b)
        {
            SphereCollider sa = a.collider as SphereCollider;
            SphereCollider sb = b.collider as SphereCollider;
            if (sa != null && sb != null)
            {
                float r = sa.radius + sb.radius;
                return (sa.worldCenter - sb.worldCenter).sqrMagnitude < r * r;
            }
            if (sa != null) return SphereBox(sa, b.min, b.max);
            if (sb != null) return SphereBox(sb, a.min, a.max);
            return a.min.x < b.max.x && b.min.x < a.max.x
                && a.min.y < b.max.y && b.min.y < a.max.y
                && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        static bool SphereBox(SphereCollider sphere, Vector3 min, Vector3 max)
        {
            Vector3 c = sphere.worldCenter;
            Vector3 closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return (closest - c).sqrMagnitude < sphere.radius * sphere.radius;
        }

        // Each side hears about the other collider; a side that is gone hears nothing.
        static void Send(Pair pair, string message)
        {
            SendTo(pair.a, pair.b, message);
            SendTo(pair.b, pair.a, message);
        }

        static void SendTo(Collider receiver, Collider other, string message)
        {
            if (receiver == null || receiver.gameObject == null) return;
            GameObject target = receiver.gameObject;
            target.SendMessage(message, other);
            Rigidbody body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != target) body.gameObject.SendMessage(message, other);
        }

        class Shape
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min;
            public Vector3 max;
        }

        // An unordered pair, compared by reference.
        struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider a;
            public readonly Collider b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b))
                    || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override bool Equals(object obj) { return obj is Pair && Equals((Pair)obj); }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a)
                    ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
