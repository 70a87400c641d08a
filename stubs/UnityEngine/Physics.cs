// Stand-in for the Unity engine's physics and camera: colliders, the character controller,
// rigidbodies, raycasts and the camera's screen projection. Plain declarations for now: moves
// are applied as given, nothing collides, and rays hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

    public enum ForceMode { Force = 0, Impulse = 1 }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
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
        public Vector3 velocity { get { return lastVelocity; } }
        public bool isGrounded { get { return (lastFlags & CollisionFlags.CollidedBelow) != 0; } }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            lastVelocity = Time.deltaTime > 0 ? motion * (1f / Time.deltaTime) : Vector3.zero;
            lastFlags = CollisionFlags.None;
            return lastFlags;
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] float m_Mass = 1f;
        Vector3 m_Velocity;
        Vector3 m_AngularVelocity;

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void Sleep() { }
    }

    public class Collision
    {
        internal Collider other;

        public Collider collider { get { return other; } }
        public Transform transform { get { return other.transform; } }
    }

    public class ControllerColliderHit
    {
        internal Collider other;

        public Collider collider { get { return other; } }
        public GameObject gameObject { get { return other.gameObject; } }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Collider collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }

        /// <summary>One physics step: moves the rigidbodies and sends the trigger messages.</summary>
        internal static void Step() { }

        internal static void Reset() { }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return Vector3.zero; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }
}
