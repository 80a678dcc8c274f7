// Stand-in for Unity's UnityEngine.Collider2D and PolygonCollider2D (engine not available here): called members only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public bool OverlapPoint(Vector2 point)
        {
            var t = transform;
            if (!isActiveAndEnabled || t == null)
            {
                return false;
            }
            Vector3 local = t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z));
            return ContainsLocal(new Vector2(local.x - offset.x, local.y - offset.y));
        }

        /// <summary>
        /// Every collider other than PolygonCollider2D reports no overlap in this stub, unlike
        /// Unity, which tests each collider's real shape.
        /// </summary>
        internal virtual bool ContainsLocal(Vector2 point)
        {
            return false;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private readonly List<Vector2[]> m_paths = new List<Vector2[]> { new Vector2[0] };

        public int pathCount
        {
            get { return m_paths.Count; }
            set
            {
                while (m_paths.Count < value)
                {
                    m_paths.Add(new Vector2[0]);
                }
                if (value >= 0 && m_paths.Count > value)
                {
                    m_paths.RemoveRange(value, m_paths.Count - value);
                }
            }
        }

        public Vector2[] points
        {
            get { return m_paths.Count > 0 ? (Vector2[])m_paths[0].Clone() : new Vector2[0]; }
            set
            {
                m_paths.Clear();
                m_paths.Add(value != null ? (Vector2[])value.Clone() : new Vector2[0]);
            }
        }

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])m_paths[index].Clone();
        }

        internal override bool ContainsLocal(Vector2 point)
        {
            int crossings = 0;
            foreach (var path in m_paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i];
                    Vector2 b = path[j];
                    if ((a.y > point.y) != (b.y > point.y)
                        && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                    {
                        crossings++;
                    }
                }
            }
            return (crossings & 1) == 1;
        }
    }
}
