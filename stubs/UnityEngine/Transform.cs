// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale relative to the parent; enumerating it gives the children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, where
            // Unity throws a UnityException.
            return m_Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            // Walks a copy of the child list, so children reparented during a foreach are all
            // still visited, while Unity walks the live children by index and can skip the next
            // one.
            return m_Children.ToList().GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Moves this under parent (null: the root); worldPositionStays keeps the world pose.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent)
                return;
            for (var p = parent; p != null; p = p.m_Parent)
                if (p == this)
                    throw new InvalidOperationException("A transform cannot become a child of itself or of its children.");
            bool wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                var parentScale = parent != null ? parent.lossyScale : Vector3.one;
                rotation = worldRotation;
                position = worldPosition;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
                GameObject.Activate(gameObject, !wasActive);
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void SetAsFirstSibling()
        {
            // A root transform keeps its place here, while Unity moves it to the top of the
            // scene's root objects.
            if (m_Parent == null)
                return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(0, this);
        }

        /// <summary>Finds a descendant by path of names separated by '/', inactive ones included.</summary>
        public Transform Find(string n)
        {
            var current = this;
            foreach (var part in n.Split('/'))
            {
                current = current.m_Children.FirstOrDefault(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        [Obsolete("FindChild has been deprecated. Use Find instead")]
        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public virtual Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * localRotation : localRotation; }
            set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, localScale) : localScale; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>Rotates by Euler angles in local space.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var inParent = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return m_Parent != null ? m_Parent.TransformPoint(inParent) : inParent;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var inParent = m_Parent != null ? m_Parent.InverseTransformPoint(point) : point;
            var p = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }

        internal virtual void CopyPoseTo(Transform other)
        {
            other.m_LocalRotation = m_LocalRotation;
            other.m_LocalScale = m_LocalScale;
            other.localPosition = localPosition;
        }
    }

    /// <summary>
    /// A UI transform: the rectangle follows from the parent's rectangle, the anchors, sizeDelta and pivot;
    /// anchoredPosition places the pivot relative to the anchors, and localPosition follows from it.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchoredPosition;
        private float m_Z;

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        private Rect ParentRect
        {
            // At the root or under a plain Transform the parent rectangle is empty, so a canvas's
            // rect is only its sizeDelta (100 by 100 unless set), while Unity sizes a screen-space
            // canvas to the screen.
            get { return m_Parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); }
        }

        /// <summary>The point between the anchors (at the pivot's proportion) in the parent's local space.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                var r = ParentRect;
                return new Vector2(r.x + r.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                    r.y + r.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                var a = AnchorReference;
                return new Vector3(a.x + m_AnchoredPosition.x, a.y + m_AnchoredPosition.y, m_Z);
            }
            set
            {
                var a = AnchorReference;
                m_AnchoredPosition = new Vector2(value.x - a.x, value.y - a.y);
                m_Z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                var p = ParentRect;
                float w = p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float h = p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        /// <summary>The rectangle's corners in world space: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        internal override void CopyPoseTo(Transform other)
        {
            if (other is RectTransform r)
            {
                r.anchorMin = anchorMin;
                r.anchorMax = anchorMax;
                r.pivot = pivot;
                r.sizeDelta = sizeDelta;
            }
            base.CopyPoseTo(other);
        }
    }
}
