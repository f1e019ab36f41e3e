// Stand-in for the engine's Rigidbody (UnityEngine): a velocity that slides the object and dies out by drag.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        // Higher than the engine's default of 0, as there is no friction to stop a push.
        public float drag = 5f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;

        // Force and Acceleration wait here for the next physics step.
        Vector3 pendingAcceleration;

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        /// <summary>
        /// Pushes away from position, full at it and falling linearly to nothing at radius.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 offset = transform.position - from;
            float dist = offset.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(offset.normalized * (explosionForce * falloff), mode);
        }

        /// <summary>
        /// One physics step: velocity moves the object across the ground (height kept), then drag slows it.
        /// </summary>
        internal void Step(float step)
        {
            if (isKinematic)
            {
                pendingAcceleration = Vector3.zero;
                return;
            }
            velocity += pendingAcceleration * step;
            pendingAcceleration = Vector3.zero;
            transform.position += new Vector3(velocity.x, 0f, velocity.z) * step;
            velocity *= Mathf.Max(0f, 1f - drag * step);
        }
    }
}
