// Stand-in for the Unity engine's rigidbodies: moved each physics step by their velocity, gravity
// and forces, stopping on solid boxes as the character controller does, with OnCollisionEnter on
// a new contact. No friction, bounce or torque.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] float m_Mass = 1f;
        Vector3 m_Velocity;
        Vector3 m_AngularVelocity;
        Vector3 force;
        bool sleeping;
        List<Collider> contacts = new List<Collider>();

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; sleeping = false; } }

        /// <summary>Degrees per second about each world axis.</summary>
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; sleeping = false; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        /// <summary>A Force acts over the next step, an Impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) m_Velocity = m_Velocity + force * (1f / m_Mass);
            else this.force = this.force + force;
            sleeping = false;
        }

        /// <summary>Stops the body until a force or a new velocity wakes it.</summary>
        public void Sleep()
        {
            m_Velocity = m_AngularVelocity = force = Vector3.zero;
            sleeping = true;
        }

        internal void Step(float dt)
        {
            if (m_IsKinematic || sleeping || destroyed || !go.activeInHierarchy) return;
            if (m_UseGravity) m_Velocity.y += Physics.Gravity * dt;
            m_Velocity = m_Velocity + force * (dt / m_Mass);
            force = Vector3.zero;
            Vector3 motion = m_Velocity * dt;
            transform.rotation = Quaternion.Euler(m_AngularVelocity.x * dt, m_AngularVelocity.y * dt, m_AngularVelocity.z * dt) * transform.rotation;
            Collider own = collider;
            if (own == null || !own.live || own.isTrigger)
            {
                transform.position = transform.position + motion;
                return;
            }
            List<Collider> hits = new List<Collider>();
            if (Physics.Sweep(own, 1, motion.y, hits)) m_Velocity.y = 0;
            if (Physics.Sweep(own, 0, motion.x, hits)) m_Velocity.x = 0;
            if (Physics.Sweep(own, 2, motion.z, hits)) m_Velocity.z = 0;
            List<Collider> before = contacts;
            contacts = hits;
            foreach (Collider other in hits)
                if (!before.Exists(c => ReferenceEquals(c, other)))
                {
                    Host.Message(gameObject, "OnCollisionEnter", new Collision { other = other });
                    Host.Message(other.gameObject, "OnCollisionEnter", new Collision { other = own });
                }
        }
    }

    public class Collision
    {
        internal Collider other;

        public Collider collider { get { return other; } }
        public Transform transform { get { return other.transform; } }
    }
}
