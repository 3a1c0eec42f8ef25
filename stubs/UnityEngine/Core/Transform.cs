// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): the object hierarchy (parent, ordered children,
// sibling index) and local/world position, rotation and scale; RectTransform keeps anchors, pivot, size and anchored
// position, with the local position following from them and from the parent's rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        internal virtual void CopyFrom(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }

        // ---- Local values ----

        internal virtual Vector3 GetLocalPosition() => m_LocalPosition;
        internal virtual void SetLocalPosition(Vector3 value) => m_LocalPosition = value;

        public Vector3 localPosition
        {
            get => GetLocalPosition();
            set => SetLocalPosition(value);
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set => m_LocalRotation = Quaternion.Euler(value);
        }

        // ---- World values ----

        public Vector3 position
        {
            get => m_Parent == null ? GetLocalPosition() : m_Parent.TransformPoint(GetLocalPosition());
            set => SetLocalPosition(m_Parent == null ? value : m_Parent.InverseTransformPoint(value));
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = GetLocalPosition() + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            Vector3 local = Quaternion.Inverse(m_LocalRotation) * (p - GetLocalPosition());
            return new Vector3(SafeDiv(local.x, m_LocalScale.x), SafeDiv(local.y, m_LocalScale.y), SafeDiv(local.z, m_LocalScale.z));
        }



        private static float SafeDiv(float a, float b) => b == 0f ? 0f : a / b;

        // ---- Hierarchy ----

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            if (IsNullOrDestroyed(p)) p = null;
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make a Transform a child of itself or of one of its children.");
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            Lifecycle.ChangeActivation(m_GameObject, () =>
            {
                if (m_Parent != null)
                {
                    // Leaving a hierarchy keeps the scene of the old root.
                    m_GameObject.m_Scene = m_GameObject.RootObject.m_Scene;
                    m_GameObject.m_IsPrefab = m_GameObject.RootObject.m_IsPrefab;
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = p;
                if (p != null) p.m_Children.Add(this);
            });
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(SafeDiv(worldScale.x, ps.x), SafeDiv(worldScale.y, ps.y), SafeDiv(worldScale.z, ps.z));
            }
        }

        // Attaches without keeping world values or sending activation messages (used while cloning).
        internal void AttachRaw(Transform p)
        {
            m_Parent = p;
            p.m_Children.Add(this);
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray()) child.SetParent(null, true);
        }


        public void SetSiblingIndex(int index)
        {
            // On a root Transform this stub does nothing, unlike Unity, which moves a root object
            // among the scene's root objects.
            if (m_Parent == null) return;
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Children in order; like the engine's enumerator it walks by index.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_AnchoredPosition;

        public RectTransform() { }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform rt)
            {
                m_AnchorMin = rt.m_AnchorMin;
                m_AnchorMax = rt.m_AnchorMax;
                m_Pivot = rt.m_Pivot;
                m_SizeDelta = rt.m_SizeDelta;
                m_AnchoredPosition = rt.m_AnchoredPosition;
            }
            else
            {
                m_AnchoredPosition = other.m_LocalPosition;
            }
        }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        private Rect ParentRect => m_Parent is RectTransform prt ? prt.rect : new Rect(0f, 0f, 0f, 0f);

        // The rect in local space: its size follows the anchors' spread in the parent plus sizeDelta.
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = Vector2.Scale(pr.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // Where the anchored position is measured from, in the parent's local space.
        private Vector2 AnchorReference
        {
            get
            {
                if (!(m_Parent is RectTransform)) return Vector2.zero;
                Rect pr = ParentRect;
                Vector2 min = pr.min + Vector2.Scale(pr.size, m_AnchorMin);
                Vector2 max = pr.min + Vector2.Scale(pr.size, m_AnchorMax);
                return min + Vector2.Scale(max - min, m_Pivot);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 p = AnchorReference + m_AnchoredPosition;
            return new Vector3(p.x, p.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            m_AnchoredPosition = (Vector2)value - AnchorReference;
            m_LocalPosition.z = value.z;
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
