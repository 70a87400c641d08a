// Stand-in for the Unity engine's colliders and character controller: each collider is a
// world-space box around the transform's position, scaled by its lossy scale, rotation ignored.
// CharacterController.Move slides that box axis by axis (y, then x, then z) against the others.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A plain collider: a unit box.</summary>
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>Enabled, not destroyed and on an active object: only such colliders take part.</summary>
        internal bool live { get { return m_Enabled && !destroyed && go.activeInHierarchy; } }

        /// <summary>The collider's world box.</summary>
        internal Box box { get { return Bounds(); } }

        internal virtual Box Bounds() { return Scaled(Vector3.zero, Vector3.one * 0.5f); }

        /// <summary>The box of that centre and half size in the transform's space, rotation ignored.</summary>
        internal Box Scaled(Vector3 center, Vector3 half)
        {
            Vector3 s = transform.lossyScale;
            Vector3 h = Vector3.Scale(s, half);
            return Box.Around(transform.position + Vector3.Scale(s, center), new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z)));
        }

        /// <summary>A CharacterController, or a Rigidbody on its object or a parent: what makes trigger pairs.</summary>
        internal bool HasBody()
        {
            if (this is CharacterController) return true;
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.rigidbody != null) return true;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Box Bounds() { return Scaled(m_Center, m_Size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Box Bounds() { return Scaled(m_Center, Vector3.one * m_Radius); }
    }

    public class CharacterController : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        Vector3 lastVelocity;
        CollisionFlags lastFlags;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        /// <summary>How far the last Move took it, over that frame's deltaTime.</summary>
        public Vector3 velocity { get { return lastVelocity; } }
        public bool isGrounded { get { return (lastFlags & CollisionFlags.CollidedBelow) != 0; } }

        internal override Box Bounds() { return Scaled(m_Center, new Vector3(m_Radius, Mathf.Max(m_Height * 0.5f, m_Radius), m_Radius)); }

        /// <summary>
        /// Moves by motion, stopping on a top face when going down (CollidedBelow), under a bottom
        /// face going up (CollidedAbove) and at a side (CollidedSides); OnControllerColliderHit goes
        /// to this object for each collider it stopped at, then the trigger pairs are updated. A
        /// disabled controller, or one on an inactive object, doesn't move (Unity logs an error).
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!live) return CollisionFlags.None;
            Vector3 start = transform.position;
            List<Collider> hits = new List<Collider>();
            CollisionFlags flags = CollisionFlags.None;
            if (Physics.Sweep(this, 1, motion.y, hits)) flags |= motion.y < 0 ? CollisionFlags.CollidedBelow : CollisionFlags.CollidedAbove;
            if (Physics.Sweep(this, 0, motion.x, hits)) flags |= CollisionFlags.CollidedSides;
            if (Physics.Sweep(this, 2, motion.z, hits)) flags |= CollisionFlags.CollidedSides;
            lastFlags = flags;
            lastVelocity = Time.deltaTime > 0 ? (transform.position - start) * (1f / Time.deltaTime) : Vector3.zero;
            foreach (Collider hit in hits) Host.Message(gameObject, "OnControllerColliderHit", new ControllerColliderHit { other = hit });
            Physics.UpdateTriggers();
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        internal Collider other;

        public Collider collider { get { return other; } }
        public GameObject gameObject { get { return other.gameObject; } }
    }
}
