// Stand-in for the engine's Collider (UnityEngine): a world-space shape for triggers and raycasts.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// The Rigidbody on this object or its nearest parent that has one.
        /// </summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>
        /// Axis-aligned world box around the shape (transform scale and rotation are not simulated).
        /// </summary>
        internal abstract void GetBounds(out Vector3 min, out Vector3 max);

        /// <summary>
        /// Distance along a unit ray to where it enters the shape; false when it misses or starts inside.
        /// </summary>
        internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 min, max;
            GetBounds(out min, out max);
            return RaycastBox(min, max, origin, direction, out distance, out normal);
        }

        internal static bool RaycastBox(Vector3 min, Vector3 max, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i];
                float t2 = (max[i] - origin[i]) / direction[i];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterAxis = i;
                }
                if (t2 < exit) exit = t2;
            }
            // A start inside the box (enter behind the origin) is not a hit.
            if (enterAxis < 0 || enter > exit || enter < 0f) return false;
            distance = enter;
            normal[enterAxis] = direction[enterAxis] > 0f ? -1f : 1f;
            return true;
        }
    }
}
