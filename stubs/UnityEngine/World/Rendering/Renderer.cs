// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer and MeshFilter (engine not available here): called members only.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_sharedMaterials = new Material[0];
        private bool[] m_instanced = new bool[0];
        private MaterialPropertyBlock m_propertyBlock;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// This stub always gives false, whereas Unity gives true while any camera can see the
        /// renderer.
        /// </summary>
        public bool isVisible { get { return false; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        /// <summary>
        /// This stub gives a zero-size box at the transform's position, whereas Unity gives the
        /// world-space bounds around the rendered geometry.
        /// </summary>
        public virtual Bounds bounds
        {
            get
            {
                var t = transform;
                return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
            }
        }

        public Material sharedMaterial
        {
            get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
            set
            {
                if (m_sharedMaterials.Length == 0)
                {
                    m_sharedMaterials = new Material[1];
                    m_instanced = new bool[1];
                }
                m_sharedMaterials[0] = value;
                m_instanced[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_sharedMaterials.Clone(); }
            set
            {
                m_sharedMaterials = value != null ? (Material[])value.Clone() : new Material[0];
                m_instanced = new bool[m_sharedMaterials.Length];
            }
        }

        public Material material
        {
            get { return m_sharedMaterials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                var result = new Material[m_sharedMaterials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = Instance(i);
                }
                return result;
            }
            set { sharedMaterials = value; }
        }

        private Material Instance(int index)
        {
            var source = m_sharedMaterials[index];
            if (source == null || m_instanced[index])
            {
                return source;
            }
            var copy = new Material(source);
            copy.name = source.name + " (Instance)";
            m_sharedMaterials[index] = copy;
            m_instanced[index] = true;
            return copy;
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            if (m_propertyBlock == null)
            {
                properties.Clear();
            }
            else
            {
                properties.m_properties.CopyFrom(m_propertyBlock.m_properties);
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_propertyBlock = null;
                return;
            }
            m_propertyBlock = new MaterialPropertyBlock();
            m_propertyBlock.m_properties.CopyFrom(properties.m_properties);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }

        /// <summary>
        /// This stub copies the shared mesh as it stands, whereas Unity bakes the mesh in its
        /// current skinned, animated pose.
        /// </summary>
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null)
            {
                throw new ArgumentNullException("mesh");
            }
            mesh.CopyFrom(sharedMesh);
        }
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_positions = new Vector3[0];

        public int positionCount
        {
            get { return m_positions.Length; }
            set
            {
                var resized = new Vector3[Math.Max(0, value)];
                Array.Copy(m_positions, resized, Math.Min(m_positions.Length, resized.Length));
                m_positions = resized;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_positions.Length)
            {
                return;
            }
            m_positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < m_positions.Length ? m_positions[index] : Vector3.zero;
        }

        public int GetPositions(Vector3[] positions)
        {
            if (positions == null)
            {
                return 0;
            }
            int count = Math.Min(positions.Length, m_positions.Length);
            Array.Copy(m_positions, positions, count);
            return count;
        }

        public void SetPositions(Vector3[] positions)
        {
            if (positions == null)
            {
                return;
            }
            Array.Copy(positions, m_positions, Math.Min(positions.Length, m_positions.Length));
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        /// <summary>
        /// The empty body keeps the trail, whereas Unity removes all points the trail has built up.
        /// </summary>
        public void Clear()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_sharedMesh;
        private bool m_instanced;

        public Mesh sharedMesh
        {
            get { return m_sharedMesh; }
            set
            {
                m_sharedMesh = value;
                m_instanced = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (m_sharedMesh != null && !m_instanced)
                {
                    var copy = new Mesh();
                    copy.CopyFrom(m_sharedMesh);
                    copy.name = m_sharedMesh.name + " Instance";
                    m_sharedMesh = copy;
                    m_instanced = true;
                }
                return m_sharedMesh;
            }
            set
            {
                m_sharedMesh = value;
                m_instanced = true;
            }
        }
    }
}
