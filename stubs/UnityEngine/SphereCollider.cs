// Stand-in for the engine's SphereCollider (UnityEngine): a sphere at transform.position + center.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 worldCenter
        {
            // Center is added unrotated and unscaled, and radius ignores the transform's scale,
            // unlike the engine, which applies both.
            get { return transform.position + center; }
        }

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 extent = new Vector3(radius, radius, radius);
            min = worldCenter - extent;
            max = worldCenter + extent;
        }

        internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 toOrigin = origin - worldCenter;
            float c = toOrigin.sqrMagnitude - radius * radius;
            // Starting inside the sphere is not a hit.
            if (c < 0f) return false;
            float b = Vector3.Dot(toOrigin, direction);
            float discriminant = b * b - c;
            if (b > 0f || discriminant < 0f) return false;
            distance = -b - Mathf.Sqrt(discriminant);
            normal = (origin + direction * distance - worldCenter).normalized;
            return true;
        }
    }
}
