// Stand-in for Unity's Transform (parent/children hierarchy, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                // Nothing in the stub reorders root objects, so SetSiblingIndex below does nothing
                // for them. Unity does reorder root objects in the scene this way.
                throw new IndexOutOfRangeException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Moves this object under the parent; with worldPositionStays the world position, rotation and scale are kept.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == m_Parent)
            {
                return;
            }
            for (Transform p = parent; (object)p != null; p = p.m_Parent)
            {
                if ((object)p == this)
                {
                    Debug.LogError("Cannot parent " + name + " under its own child");
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_GameObject.activeInHierarchy;

            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
            }

            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = (object)parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }

            bool isActive = m_GameObject.activeInHierarchy;
            if (isActive && !wasActive)
            {
                EngineHost.ActivateTree(m_GameObject);
            }
            else if (wasActive && !isActive)
            {
                EngineHost.DeactivateTree(m_GameObject);
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        /// <summary>The child at this path of names ("a/b/c"), inactive ones included.</summary>
        public Transform Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part && !child.m_Destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public int GetSiblingIndex()
        {
            return (object)m_Parent != null ? m_Parent.m_Children.IndexOf(this) : EngineHost.RootIndex(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)m_Parent == null)
            {
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Vector3 localPosition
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
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { m_LocalPosition = (object)m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return (object)m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
        }

        public Vector3 forward
        {
            // Of the direction axes, this stub gives only forward. Unity's Transform also has
            // right and up.
            get { return rotation * Vector3.forward; }
        }

        /// <summary>Turns the forward axis toward the target's position, keeping the world up axis up.</summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.sqrMagnitude < 1e-12f)
            {
                return;
            }
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI);
            float pitch = (float)(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180.0 / Math.PI);
            rotation = Quaternion.Euler(pitch, yaw, 0f);
        }

        /// <summary>A point in this transform's local space, in world space.</summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            // Internal in this stub, while Unity's Transform.TransformPoint is public.
            Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return (object)m_Parent != null ? m_Parent.TransformPoint(inParent) : inParent;
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            // Internal in this stub, while Unity's Transform.InverseTransformPoint is public.
            Vector3 inParent = (object)m_Parent != null ? m_Parent.InverseTransformPoint(world) : world;
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        /// <summary>Walks the children by index, as Unity's enumerator does.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                yield return m_Children[i];
            }
        }
    }
}
