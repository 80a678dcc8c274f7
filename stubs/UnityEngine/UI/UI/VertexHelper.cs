// Stand-in for Unity's UnityEngine.UIVertex and UnityEngine.UI.VertexHelper (engine not available here): called members only.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Holds no uv2 or uv3 channel, which Unity's UIVertex has, so those coordinates are never
    /// carried through VertexHelper here.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;

        private static readonly Vector4 s_DefaultTangent = new Vector4(1f, 0f, 0f, -1f);

    }
}

namespace UnityEngine.UI
{
    // A real vertex and index list: what a Graphic's mesh would be built from.
    public class VertexHelper : IDisposable
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();
        private readonly List<Color32> m_Colors = new List<Color32>();
        private readonly List<Vector2> m_Uv0S = new List<Vector2>();
        private readonly List<Vector2> m_Uv1S = new List<Vector2>();
        private readonly List<Vector3> m_Normals = new List<Vector3>();
        private readonly List<Vector4> m_Tangents = new List<Vector4>();
        private readonly List<int> m_Indices = new List<int>();

        private static readonly Vector4 s_DefaultTangent = new Vector4(1f, 0f, 0f, -1f);
        private static readonly Vector3 s_DefaultNormal = new Vector3(0f, 0f, -1f);

        public VertexHelper()
        {
        }

        public void Clear()
        {
            m_Positions.Clear();
            m_Colors.Clear();
            m_Uv0S.Clear();
            m_Uv1S.Clear();
            m_Normals.Clear();
            m_Tangents.Clear();
            m_Indices.Clear();
        }

        public int currentVertCount
        {
            get { return m_Positions.Count; }
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex.position = m_Positions[i];
            vertex.color = m_Colors[i];
            vertex.uv0 = m_Uv0S[i];
            vertex.uv1 = m_Uv1S[i];
            vertex.normal = m_Normals[i];
            vertex.tangent = m_Tangents[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Positions[i] = vertex.position;
            m_Colors[i] = vertex.color;
            m_Uv0S[i] = vertex.uv0;
            m_Uv1S[i] = vertex.uv1;
            m_Normals[i] = vertex.normal;
            m_Tangents[i] = vertex.tangent;
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0, Vector2 uv1, Vector3 normal, Vector4 tangent)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0S.Add(uv0);
            m_Uv1S.Add(uv1);
            m_Normals.Add(normal);
            m_Tangents.Add(tangent);
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            AddVert(position, color, uv0, new Vector2(0f, 0f), s_DefaultNormal, s_DefaultTangent);
        }

        public void AddVert(UIVertex v)
        {
            AddVert(v.position, v.color, v.uv0, v.uv1, v.normal, v.tangent);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null)
            {
                for (int i = 0; i < verts.Count; i++)
                {
                    AddVert(verts[i]);
                }
            }
            if (indices != null)
            {
                m_Indices.AddRange(indices);
            }
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null)
            {
                return;
            }
            int startIndex = currentVertCount;
            for (int i = 0; i < verts.Count; i++)
            {
                AddVert(verts[i]);
                m_Indices.Add(startIndex + i);
            }
        }

        // One vertex per triangle corner, in index order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (stream == null)
            {
                return;
            }
            stream.Clear();
            UIVertex vertex = new UIVertex();
            for (int i = 0; i < m_Indices.Count; i++)
            {
                PopulateUIVertex(ref vertex, m_Indices[i]);
                stream.Add(vertex);
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
