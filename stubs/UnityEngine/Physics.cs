// Stand-in for the Unity engine's physics world: raycasts and sphere checks, ignored pairs and
// layers, the physics step that moves the rigidbodies, and the trigger messages. Every collider
// is a plain world-space box (rotation ignored): see Colliders.cs.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Collider collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    /// <summary>A world-space axis-aligned box.</summary>
    internal struct Box
    {
        /// <summary>How far boxes may sink into each other and still only touch.</summary>
        internal const float Skin = 1e-4f;

        internal Vector3 min;
        internal Vector3 max;

        internal static Box Around(Vector3 centre, Vector3 half)
        {
            return new Box { min = centre - half, max = centre + half };
        }

        internal bool Overlaps(Box b)
        {
            for (int i = 0; i < 3; i++)
                if (Get(min, i) >= Get(b.max, i) - Skin || Get(b.min, i) >= Get(max, i) - Skin) return false;
            return true;
        }

        internal Vector3 Closest(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        /// <summary>Where along the ray it enters the box, or -1 when it misses or starts inside.</summary>
        internal float Enter(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Get(ray.origin, i), d = Get(ray.direction, i);
                if (System.Math.Abs(d) < 1e-8f)
                {
                    if (o < Get(min, i) || o > Get(max, i)) return -1;
                    continue;
                }
                float t1 = (Get(min, i) - o) / d, t2 = (Get(max, i) - o) / d;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }

        internal static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        internal static Vector3 Along(int axis, float d)
        {
            return new Vector3(axis == 0 ? d : 0, axis == 1 ? d : 0, axis == 2 ? d : 0);
        }
    }

    public static class Physics
    {
        internal const float Gravity = -9.81f;

        static readonly List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>>();
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }

        /// <summary>The nearest box on the masked layers that the ray enters within distance; triggers count, as in Unity 4.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = distance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.box.Enter(ray);
                if (t < 0 || t > nearest) continue;
                nearest = t;
                hitInfo = new RaycastHit { hitCollider = c, point = ray.origin + ray.direction * t, distance = t };
            }
            return hitInfo.hitCollider != null;
        }

        /// <summary>Whether a box on the masked layers, trigger or not, lies within radius of the position.</summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (Collider c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.box.Closest(position), position) <= radius)
                    return true;
            return false;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            if (!ignored.Exists(p => Same(p, collider1, collider2))) ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
        }

        /// <summary>Whether the two neither stop each other nor make a trigger pair.</summary>
        internal static bool Ignored(Collider a, Collider b)
        {
            if (ignoredLayers[a.gameObject.layer, b.gameObject.layer]) return true;
            foreach (KeyValuePair<Collider, Collider> p in ignored)
                if (Same(p, a, b)) return true;
            return false;
        }

        static bool Same(KeyValuePair<Collider, Collider> p, Collider a, Collider b)
        {
            return ReferenceEquals(p.Key, a) && ReferenceEquals(p.Value, b) || ReferenceEquals(p.Key, b) && ReferenceEquals(p.Value, a);
        }

        /// <summary>The enabled colliders on active objects.</summary>
        internal static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject g in Host.objects)
                foreach (Component c in g.components)
                    if (c is Collider && ((Collider)c).live) all.Add((Collider)c);
            return all;
        }

        /// <summary>
        /// Moves the mover's object along one axis by d, stopping at the first face of a solid box
        /// (not a trigger, not on the same object, not ignored) that its path meets, however thin;
        /// a box it already sinks into stops it only when the move would take it deeper into that
        /// box on this axis. The boxes it stopped at go into hits; true if it stopped.
        /// </summary>
        internal static bool Sweep(Collider mover, int axis, float d, List<Collider> hits)
        {
            if (d == 0) return false;
            Box from = mover.box;
            Box path = new Box { min = from.min + Box.Along(axis, System.Math.Min(d, 0)), max = from.max + Box.Along(axis, System.Math.Max(d, 0)) };
            float allowed = d;
            List<Collider> stops = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || c.gameObject == mover.gameObject || Ignored(mover, c)) continue;
                Box b = c.box;
                if (!path.Overlaps(b) || from.Overlaps(b) && !Deeper(from, b, axis, d)) continue;
                float gap = from.Overlaps(b) ? 0 : d > 0 ? Box.Get(b.min, axis) - Box.Get(from.max, axis) : Box.Get(b.max, axis) - Box.Get(from.min, axis);
                if (stops.Count > 0 && System.Math.Abs(gap - allowed) <= Box.Skin) stops.Add(c);
                else if (d > 0 ? gap < allowed : gap > allowed)
                {
                    allowed = gap;
                    stops.Clear();
                    stops.Add(c);
                }
            }
            mover.transform.position = mover.transform.position + Box.Along(axis, allowed);
            hits.AddRange(stops);
            return stops.Count > 0;
        }

        /// <summary>Whether moving by d takes a mover that overlaps the box towards the box's middle, unless it lies within the box on that axis.</summary>
        static bool Deeper(Box mover, Box b, int axis, float d)
        {
            if (Box.Get(mover.min, axis) >= Box.Get(b.min, axis) && Box.Get(mover.max, axis) <= Box.Get(b.max, axis)) return false;
            float towards = Box.Get(b.min, axis) + Box.Get(b.max, axis) - Box.Get(mover.min, axis) - Box.Get(mover.max, axis);
            return d > 0 ? towards > 0 : towards < 0;
        }

        /// <summary>One physics step: moves the rigidbodies, then sends the trigger messages.</summary>
        internal static void Step()
        {
            foreach (GameObject g in Host.objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Rigidbody) ((Rigidbody)c).Step(Time.deltaTime);
            UpdateTriggers();
        }

        /// <summary>
        /// Sends OnTriggerEnter/OnTriggerExit to both objects of each pair that starts or stops
        /// overlapping, where one is a trigger and one has a Rigidbody or is a CharacterController.
        /// A pair ends with OnTriggerExit while both colliders are live (apart, or now ignored); a
        /// destroyed, disabled or deactivated collider ends its pairs silently, as in Unity 4.
        /// </summary>
        internal static void UpdateTriggers()
        {
            List<Collider> all = Colliders();
            List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && (a.HasBody() || b.HasBody()) && a.gameObject != b.gameObject
                        && !Ignored(a, b) && a.box.Overlaps(b.box))
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            List<KeyValuePair<Collider, Collider>> exits = new List<KeyValuePair<Collider, Collider>>(), enters = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> p in touching)
                if (!now.Exists(q => Same(q, p.Key, p.Value)) && p.Key.live && p.Value.live) exits.Add(p);
            foreach (KeyValuePair<Collider, Collider> p in now)
                if (!touching.Exists(q => Same(q, p.Key, p.Value))) enters.Add(p);
            touching = now;
            foreach (KeyValuePair<Collider, Collider> p in exits) Send("OnTriggerExit", p);
            foreach (KeyValuePair<Collider, Collider> p in enters) Send("OnTriggerEnter", p);
        }

        static void Send(string message, KeyValuePair<Collider, Collider> pair)
        {
            Host.Message(pair.Key.gameObject, message, pair.Value);
            Host.Message(pair.Value.gameObject, message, pair.Key);
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
            System.Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
        }
    }
}
