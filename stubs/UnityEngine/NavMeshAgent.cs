// Stand-in for the engine's NavMeshAgent (UnityEngine): walks straight at its destination on open ground.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public Vector3 velocity;
        public bool isStopped;
        public bool hasPath;

        Vector3 _destination;

        // Set through SetDestination.
        public Vector3 destination
        {
            get { return _destination; }
        }

        /// <summary>
        /// Flat distance left to the destination; 0 without one.
        /// </summary>
        public float remainingDistance
        {
            get
            {
                if (!hasPath) return 0f;
                Vector3 offset = _destination - transform.position;
                offset.y = 0f;
                return offset.magnitude;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// Moves the agent, and the object it drives, to the position.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            if (isStopped || !hasPath || dt <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }

            Vector3 offset = _destination - transform.position;
            offset.y = 0f;
            float distance = offset.magnitude;
            // Whole steps, as the engine's agent: it halts once within stoppingDistance.
            if (distance <= stoppingDistance || distance == 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            float move = Mathf.Min(speed * dt, distance);

            Vector3 direction = offset / distance;
            transform.position += direction * move;
            velocity = direction * (move / dt);

            // Turns toward the way it walks at angularSpeed degrees a second.
            Vector3 euler = transform.eulerAngles;
            float yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            euler.y = Mathf.MoveTowardsAngle(euler.y, yaw, angularSpeed * dt);
            transform.rotation = Quaternion.Euler(euler);
        }
    }
}
