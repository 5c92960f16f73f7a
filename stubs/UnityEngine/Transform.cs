// Stand-in for the engine: Transform (local position, rotation and scale under a parent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [System.NonSerialized] internal Transform parentValue;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }
        /// <summary>
        /// Multiplies axis by axis and ignores rotation, so for a rotated child of a non-uniformly
        /// scaled parent it can differ from Unity.
        /// </summary>
        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(localRotation) * ((parentValue == null ? p : parentValue.InverseTransformPoint(p)) - localPosition);
            return Divide(q, localScale);
        }
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => parentValue; set => SetParent(value, true); }
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentValue) return;
            var pos = position; var rot = rotation; var scale = lossyScale;
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                localScale = Divide(scale, newParent == null ? Vector3.one : newParent.lossyScale);
            }
            Scene.Refresh(gameObject);
        }
    }
}
