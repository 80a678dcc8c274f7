// Stand-in for Unity's UnityEngine.Mesh (engine not available here): called members only.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector3[] m_normals = new Vector3[0];
        private Vector2[] m_uv = new Vector2[0];
        private Color[] m_colors = new Color[0];
        private int[] m_triangles = new int[0];

        public Mesh()
        {
            name = string.Empty;
        }

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_uv.Clone(); }
            // The uv and colors setters keep an array of any length. Unity's Mesh logs an error
            // and does not apply an array whose length differs from the vertex count.
            set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }

        public Color[] colors
        {
            get { return (Color[])m_colors.Clone(); }
            set { m_colors = value != null ? (Color[])value.Clone() : new Color[0]; }
        }

        public int[] triangles
        {
            get { return (int[])m_triangles.Clone(); }
            set
            {
                var tris = value != null ? (int[])value.Clone() : new int[0];
                for (int i = 0; i < tris.Length; i++)
                {
                    // This stub throws ArgumentException for an index outside the vertices.
                    // Unity's Mesh logs an error for such an index and does not throw.
                    if (tris[i] < 0 || tris[i] >= m_vertices.Length)
                    {
                        throw new ArgumentException("Mesh.triangles: some indices are referencing out of bounds vertices.");
                    }
                }
                m_triangles = tris;
                RecalculateBounds();
            }
        }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_normals = new Vector3[0];
            m_uv = new Vector2[0];
            m_colors = new Color[0];
            m_triangles = new int[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_vertices[0];
            Vector3 max = m_vertices[0];
            for (int i = 1; i < m_vertices.Length; i++)
            {
                min = Vector3.Min(min, m_vertices[i]);
                max = Vector3.Max(max, m_vertices[i]);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        internal void CopyFrom(Mesh source)
        {
            if (source == null)
            {
                Clear();
                return;
            }
            m_vertices = (Vector3[])source.m_vertices.Clone();
            m_normals = (Vector3[])source.m_normals.Clone();
            m_uv = (Vector2[])source.m_uv.Clone();
            m_colors = (Color[])source.m_colors.Clone();
            m_triangles = (int[])source.m_triangles.Clone();
            bounds = source.bounds;
        }
    }
}
