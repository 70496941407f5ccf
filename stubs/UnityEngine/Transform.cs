// Engine stand-in: the position, rotation and scale of an object in its parent's space.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                // Only world position and rotation survive the reparent; localScale is left
                // untouched, unlike Unity, which also adjusts it so the world scale stays the
                // same.
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentValue != null) parentValue.children.Remove(this);
                parentValue = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                    if (child.name == part && !child.destroyed) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string path) { return Find(path); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentValue == null ? local : parentValue.localToWorldMatrix * local;
            }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.localToWorldMatrix.inverse.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, worldUp);
        }
    }
}
