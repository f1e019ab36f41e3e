// Stand-in for the engine's RaycastHit (UnityEngine): where a ray hit which collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        /// <summary>
        /// The hit Rigidbody's transform, or the collider's when it has none (as the engine does).
        /// </summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null) return body.transform;
                return collider != null ? collider.transform : null;
            }
        }
    }
}
