// Stand-in for the Unity engine's Transform: a position, rotation and scale relative to a parent.
// World values include the parents' rotation and scale; setting the parent keeps the world position.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 localPos;
        [SerializeField] Quaternion localRot = Quaternion.identity;
        [SerializeField] Vector3 scale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                // Only position and rotation are restored after the parent changes. The local
                // scale is left as it is, so the world scale follows the new parent's scale,
                // unlike Unity, which also adjusts the local scale to keep the world scale.
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

        public Vector3 forward { get { return TransformDirection(Vector3.forward); } }
        public Vector3 right { get { return TransformDirection(Vector3.right); } }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Vector3 TransformDirection(Vector3 direction) { return Quaternion.Rotate(rotation, direction); }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return position + Quaternion.Rotate(rotation, Vector3.Scale(lossyScale, point));
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Rotate(Quaternion.Inverse(rotation), position - this.position);
            Vector3 s = lossyScale;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

        public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }

        internal Transform Root()
        {
            Transform t = this;
            while (t.parentTransform != null) t = t.parentTransform;
            return t;
        }

        internal void Descendants(List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in children) child.Descendants(all);
        }
    }
}
