// Stand-in for Unity's UnityEngine.Transform: a hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only local position, rotation and scale on each node and derives world values by
    /// walking up parentField: position applies each ancestor's scale, rotation and offset in turn,
    /// and lossyScale multiplies scales per axis. SetParent reads the world pose first, relinks
    /// through AttachRaw, and writes that pose back only when worldPositionStays is true.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Quaternion _localRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value.Normalized(); }
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.LocalToWorld(localPosition); }
            set { localPosition = parentField == null ? value : parentField.WorldToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? _localRotation : parentField.rotation * _localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value.Normalized(); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>The world scale, ignoring the skew that rotated parents would add.</summary>
        public Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name, or a path of names such as "BuyButton/BuyText"; inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.go.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, parentField)) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            AttachRaw(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            if (p != null && p.go.isAsset && !go.isAsset) Runtime.MarkAsset(go);
            Runtime.Refresh(go);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal void AttachRaw(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        private Vector3 LocalToWorld(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.parentField)
                p = t.localPosition + t._localRotation * Vector3.Scale(t.localScale, p);
            return p;
        }

        private Vector3 WorldToLocal(Vector3 p)
        {
            if (parentField != null) p = parentField.WorldToLocal(p);
            return Divide(Quaternion.Inverse(_localRotation) * (p - localPosition), localScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
