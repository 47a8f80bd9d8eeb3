// Stand-in for the Unity engine: the navigation agent (straight-line moves, no navigation mesh) and the rigidbody flag the scripts set.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool isStopped { get; set; }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        public void Stop()
        {
            isStopped = true;
        }

        // Toward the destination at speed while enabled, not stopped and farther than stoppingDistance; zero otherwise.
        public Vector3 desiredVelocity
        {
            get { return Moving(out float dist) ? (destination - transform.position) * (speed / dist) : Vector3.zero; }
        }

        bool Moving(out float dist)
        {
            dist = Vector3.Distance(transform.position, destination);
            return enabled && !isStopped && dist > stoppingDistance;
        }

        /// <summary>
        /// Unlike Unity, the agent moves in a straight line at full speed from the first frame.
        /// There is no navigation mesh, acceleration or obstacle avoidance, and the rotation snaps
        /// at once to face the move instead of turning at angular speed.
        /// </summary>
        internal override void EngineTick()
        {
            if (!Moving(out float dist))
                return;
            Vector3 velocity = desiredVelocity;
            if (updateRotation)
                transform.rotation = Quaternion.LookRotation(new Vector3(velocity.x, 0, velocity.z));
            if (updatePosition)
                transform.position = speed * Time.deltaTime >= dist ? destination : transform.position + velocity * Time.deltaTime;
        }
    }
}
