// Stand-in for the game engine's transforms (not this project's code): a hierarchy with positions
// that add up along the parents, scale only where a vector is transformed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Sums local positions only; Unity's world position also applies each parent's
            // rotation and scale.
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public bool IsChildOf(Transform other) => this == other || (parent && parent.IsChildOf(other));

        /// <summary>
        /// Applies scale only, unlike Unity, which also applies rotation.
        /// </summary>
        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 scaled = new Vector3(v.x * localScale.x, v.y * localScale.y, v.z * localScale.z);
            return parent ? parent.TransformVector(scaled) : scaled;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;

        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 min = position + new Vector3(rect.position.x, rect.position.y);
            Vector3 max = min + new Vector3(rect.size.x, rect.size.y);
            corners[0] = min;
            corners[1] = new Vector3(min.x, max.y, min.z);
            corners[2] = max;
            corners[3] = new Vector3(max.x, min.y, min.z);
        }
    }
}
