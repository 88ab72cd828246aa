// Stand-in for Unity's Transform and RectTransform: the hierarchy and local/world position,
// rotation and scale, computed plainly (no matrices cached).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Quaternion localRotation { get => localRotationField; set => localRotationField = value; }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public Transform parent
        {
            get => parentField;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => parentField is null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = parentField is null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField is null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotationField = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField is null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localRotationField * Vector3.Scale(localScaleField, p) + localPositionField;
            return parentField is null ? local : parentField.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField is not null) p = parentField.InverseTransformPoint(p);
            var q = Quaternion.Inverse(localRotationField) * (p - localPositionField);
            return new Vector3(q.x / localScaleField.x, q.y / localScaleField.y, q.z / localScaleField.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            var p = newParent is null ? Vector3.one : newParent.lossyScale;
            localScaleField = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
        }

        /// <summary>
        /// Only direct children with an exact name match; Unity's Transform.Find also accepts
        /// slash-separated paths to deeper descendants.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (var c in children) if (c.gameObject.name == n) return c;
            return null;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields with no link to position, unlike Unity, where setting
        /// anchoredPosition moves the rect.
        /// </summary>
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }
}
