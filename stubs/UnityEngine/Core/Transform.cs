// Stand-in for Unity's UnityEngine.Transform (engine not available here): called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
        private Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
        private Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        protected internal Transform()
        {
        }

        public bool hasChanged { get; set; }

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
                while (t.m_Parent != null)
                    t = t.m_Parent;
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public int GetChildCount()
        {
            return m_Children.Count;
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set
            {
                m_LocalPosition = value;
                hasChanged = true;
            }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                m_LocalRotation = value;
                hasChanged = true;
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set
            {
                m_LocalScale = value;
                hasChanged = true;
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * new Vector3(1f, 0f, 0f); }
            set { rotation = Quaternion.FromToRotation(new Vector3(1f, 0f, 0f), value); }
        }

        public Vector3 up
        {
            get { return rotation * new Vector3(0f, 1f, 0f); }
            set { rotation = Quaternion.FromToRotation(new Vector3(0f, 1f, 0f), value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalRotation * Mul(m_LocalScale, position) + m_LocalPosition;
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return Div(p, m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = m_LocalRotation * Mul(m_LocalScale, vector);
            return m_Parent == null ? v : m_Parent.TransformVector(v);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 v = m_Parent == null ? vector : m_Parent.InverseTransformVector(vector);
            return Div(Quaternion.Inverse(m_LocalRotation) * v, m_LocalScale);
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World)
                position = position + translation;
            else
                position = position + TransformDirection(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            if (relativeTo != null)
                position = position + relativeTo.TransformDirection(translation);
            else
                position = position + translation;
        }

        public void Translate(float x, float y, float z, Transform relativeTo)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotation = m_LocalRotation * q;
            else
                rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            Vector3 pos = position;
            position = point + q * (pos - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            if (target != null)
                LookAt(target.position, new Vector3(0f, 1f, 0f));
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            if (target != null)
                LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, new Vector3(0f, 1f, 0f));
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.x * dir.x + dir.y * dir.y + dir.z * dir.z > 1e-10f)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent))
                return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children.");
                return;
            }
            GameObject go = m_GameObject;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool was = go != null && go.activeInHierarchy;
            int scene = go == null ? 0 : go.SceneHandle;

            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = p != null && !p.m_Destroyed ? p : null;
            if (m_Parent != null)
                m_Parent.m_Children.Add(this);
            else if (go != null)
            {
                go.m_Scene = scene;
                Lifecycle.MoveToRootEnd(go);
            }

            if (worldPositionStays)
            {
                m_LocalPosition = m_Parent == null ? worldPos : m_Parent.InverseTransformPoint(worldPos);
                m_LocalRotation = m_Parent == null ? worldRot : Quaternion.Inverse(m_Parent.rotation) * worldRot;
                m_LocalScale = m_Parent == null ? worldScale : Div(worldScale, m_Parent.lossyScale);
            }
            hasChanged = true;

            if (go != null)
            {
                bool now = go.activeInHierarchy;
                if (!was && now)
                    Lifecycle.Activate(go);
                else if (was && !now)
                    Lifecycle.Deactivate(go);
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
                throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            if (n == null)
                return null;
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, parent))
                    return true;
            }
            return false;
        }

        public int GetSiblingIndex()
        {
            if (m_Parent != null)
                return m_Parent.m_Children.IndexOf(this);
            return Lifecycle.RootSiblingIndex(m_GameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null)
            {
                List<Transform> list = m_Parent.m_Children;
                list.Remove(this);
                if (index < 0)
                    index = 0;
                if (index > list.Count)
                    index = list.Count;
                list.Insert(index, this);
            }
            else
            {
                Lifecycle.SetRootSiblingIndex(m_GameObject, index);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            // Iterates a copy of the child list taken when enumeration starts, so children added
            // or removed during the loop do not change what is visited; Unity's enumerator reads
            // the live child list by index on each step.
            return m_Children.ToArray().GetEnumerator();
        }

        internal void CopyLocal(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }

        // A RectTransform added to a GameObject takes the place of its plain Transform, keeping its place in the hierarchy.
        internal void TakePlaceOf(Transform old)
        {
            CopyLocal(old);
            m_Parent = old.m_Parent;
            if (m_Parent != null)
            {
                int i = m_Parent.m_Children.IndexOf(old);
                m_Parent.m_Children[i] = this;
            }
            m_Children = old.m_Children;
            old.m_Children = new List<Transform>();
            foreach (Transform child in m_Children)
                child.m_Parent = this;
            old.m_Parent = null;
        }

        private static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
