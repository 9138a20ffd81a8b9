// Stand-in for the Unity engine's Transform: parent and children, lookup by path, and local and
// world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyLocal(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// Only world position and rotation are kept when worldPositionStays is true; localScale is
        /// left unchanged, unlike Unity, which also adjusts the scale to keep the world scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.m_Destroyed)
            {
                p = null;
            }
            if (ReferenceEquals(p, m_Parent))
            {
                return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            Engine.ParentChanged(gameObject);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now)
            {
                Engine.HierarchyActiveChanged(gameObject, now);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        /// <summary>The number of children (the old spelling of childCount).</summary>
        public int GetChildCount()
        {
            return m_Children.Count;
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// A transform with no parent always gives 0 here, while Unity gives its place among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        /// <summary>
        /// A transform with no parent is left unchanged here, while Unity reorders it among the
        /// scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                return;
            }
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Mathf.Clamp(index, 0, m_Parent.m_Children.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_Children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform c in m_Children.ToArray())
            {
                c.SetParent(null);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// Local scales are multiplied axis by axis with rotations ignored, so under a rotated
        /// parent with unequal scale this differs from Unity's matrix-based value.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                {
                    s = Vector3.Scale(s, t.localScale);
                }
                return s;
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 d)
        {
            return rotation * d;
        }

        public Vector3 InverseTransformDirection(Vector3 d)
        {
            return Quaternion.Inverse(rotation) * d;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z), Space.Self);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(d);
            }
        }
    }
}
