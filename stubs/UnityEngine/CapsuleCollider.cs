// Stand-in for the engine's CapsuleCollider (UnityEngine): an upright capsule, simulated as its box.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center;
            Vector3 extent = new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius);
            min = c - extent;
            max = c + extent;
        }
    }
}
