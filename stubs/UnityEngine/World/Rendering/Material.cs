// Stand-in for Unity's UnityEngine.Material and MaterialPropertyBlock (engine not available here): called members only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal sealed class PropertyTable
        {
            private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
            private readonly Dictionary<int, Vector4> m_vectors = new Dictionary<int, Vector4>();
            private readonly Dictionary<int, Texture> m_textures = new Dictionary<int, Texture>();
            private readonly Dictionary<int, Vector2> m_textureOffsets = new Dictionary<int, Vector2>();

            public bool Has(int id)
            {
                return m_floats.ContainsKey(id) || m_vectors.ContainsKey(id) || m_textures.ContainsKey(id) || m_textureOffsets.ContainsKey(id);
            }

            public void SetFloat(int id, float value) { m_floats[id] = value; }
            public void SetVector(int id, Vector4 value) { m_vectors[id] = value; }
            public void SetTexture(int id, Texture value) { m_textures[id] = value; }
            public void SetTextureOffset(int id, Vector2 value) { m_textureOffsets[id] = value; }

            public float GetFloat(int id)
            {
                float value;
                return m_floats.TryGetValue(id, out value) ? value : 0f;
            }

            public Vector4 GetVector(int id)
            {
                Vector4 value;
                return m_vectors.TryGetValue(id, out value) ? value : new Vector4(0f, 0f, 0f, 0f);
            }

            public Texture GetTexture(int id)
            {
                Texture value;
                return m_textures.TryGetValue(id, out value) ? value : null;
            }

            public Vector2 GetTextureOffset(int id)
            {
                Vector2 value;
                return m_textureOffsets.TryGetValue(id, out value) ? value : new Vector2(0f, 0f);
            }

            public void Clear()
            {
                m_floats.Clear();
                m_vectors.Clear();
                m_textures.Clear();
                m_textureOffsets.Clear();
            }

            public void CopyFrom(PropertyTable other)
            {
                Clear();
                foreach (var pair in other.m_floats) m_floats[pair.Key] = pair.Value;
                foreach (var pair in other.m_vectors) m_vectors[pair.Key] = pair.Value;
                foreach (var pair in other.m_textures) m_textures[pair.Key] = pair.Value;
                foreach (var pair in other.m_textureOffsets) m_textureOffsets[pair.Key] = pair.Value;
            }

            internal static Vector4 ToVector(Color c)
            {
                return new Vector4(c.r, c.g, c.b, c.a);
            }

            internal static Color ToColor(Vector4 v)
            {
                return new Color(v.x, v.y, v.z, v.w);
            }
        }

        private static readonly int s_colorId = Shader.PropertyToID("_Color");

        internal readonly PropertyTable m_properties = new PropertyTable();
        private readonly HashSet<string> m_keywords = new HashSet<string>();
        private int m_renderQueue = -1;

        /// <summary>
        /// Starts with no properties rather than the shader's defaults. Every getter gives zero, a
        /// color of all zeros, or null until a value is set, unlike Unity, which fills a new
        /// material from the defaults declared in its shader.
        /// </summary>
        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
        }

        public Material(Material source)
        {
            name = string.Empty;
            if (source != null)
            {
                name = source.name;
                shader = source.shader;
                CopyPropertiesFromMaterial(source);
            }
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor(s_colorId); }
            set { SetColor(s_colorId, value); }
        }

        public int renderQueue
        {
            get { return m_renderQueue >= 0 ? m_renderQueue : (shader != null ? shader.renderQueue : 2000); }
            set { m_renderQueue = value; }
        }

        public string[] shaderKeywords
        {
            get { return new List<string>(m_keywords).ToArray(); }
            set
            {
                m_keywords.Clear();
                if (value != null)
                {
                    foreach (var keyword in value)
                    {
                        m_keywords.Add(keyword);
                    }
                }
            }
        }

        /// <summary>
        /// True only for ids set on this material or copied into it, unlike Unity, which asks
        /// whether the material's shader declares the property.
        /// </summary>
        public bool HasProperty(string name) { return m_properties.Has(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return m_properties.Has(nameID); }

        public void SetFloat(string name, float value) { m_properties.SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { m_properties.SetFloat(nameID, value); }
        public float GetFloat(string name) { return m_properties.GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return m_properties.GetFloat(nameID); }

        public void SetInt(string name, int value) { m_properties.SetFloat(Shader.PropertyToID(name), value); }
        public void SetInt(int nameID, int value) { m_properties.SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)m_properties.GetFloat(Shader.PropertyToID(name)); }
        public int GetInt(int nameID) { return (int)m_properties.GetFloat(nameID); }

        public void SetColor(string name, Color value) { m_properties.SetVector(Shader.PropertyToID(name), PropertyTable.ToVector(value)); }
        public void SetColor(int nameID, Color value) { m_properties.SetVector(nameID, PropertyTable.ToVector(value)); }
        public Color GetColor(string name) { return PropertyTable.ToColor(m_properties.GetVector(Shader.PropertyToID(name))); }
        public Color GetColor(int nameID) { return PropertyTable.ToColor(m_properties.GetVector(nameID)); }

        public void SetVector(string name, Vector4 value) { m_properties.SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { m_properties.SetVector(nameID, value); }
        public Vector4 GetVector(string name) { return m_properties.GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { return m_properties.GetVector(nameID); }

        public void SetTexture(string name, Texture value) { m_properties.SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { m_properties.SetTexture(nameID, value); }
        public Texture GetTexture(string name) { return m_properties.GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return m_properties.GetTexture(nameID); }

        public void SetTextureOffset(string name, Vector2 value) { m_properties.SetTextureOffset(Shader.PropertyToID(name), value); }
        public void SetTextureOffset(int nameID, Vector2 value) { m_properties.SetTextureOffset(nameID, value); }
        public Vector2 GetTextureOffset(string name) { return m_properties.GetTextureOffset(Shader.PropertyToID(name)); }
        public Vector2 GetTextureOffset(int nameID) { return m_properties.GetTextureOffset(nameID); }

        public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null || ReferenceEquals(mat, this))
            {
                return;
            }
            m_properties.CopyFrom(mat.m_properties);
            shaderKeywords = mat.shaderKeywords;
            m_renderQueue = mat.m_renderQueue;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Material.PropertyTable m_properties = new Material.PropertyTable();

        public void Clear() { m_properties.Clear(); }

        public void SetFloat(string name, float value) { m_properties.SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { m_properties.SetFloat(nameID, value); }
        public float GetFloat(string name) { return m_properties.GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return m_properties.GetFloat(nameID); }

        public void SetInt(string name, int value) { m_properties.SetFloat(Shader.PropertyToID(name), value); }
        public void SetInt(int nameID, int value) { m_properties.SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)m_properties.GetFloat(Shader.PropertyToID(name)); }
        public int GetInt(int nameID) { return (int)m_properties.GetFloat(nameID); }

        public void SetColor(string name, Color value) { m_properties.SetVector(Shader.PropertyToID(name), Material.PropertyTable.ToVector(value)); }
        public void SetColor(int nameID, Color value) { m_properties.SetVector(nameID, Material.PropertyTable.ToVector(value)); }
        public Color GetColor(string name) { return Material.PropertyTable.ToColor(m_properties.GetVector(Shader.PropertyToID(name))); }
        public Color GetColor(int nameID) { return Material.PropertyTable.ToColor(m_properties.GetVector(nameID)); }

        public void SetVector(string name, Vector4 value) { m_properties.SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { m_properties.SetVector(nameID, value); }
        public Vector4 GetVector(string name) { return m_properties.GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { return m_properties.GetVector(nameID); }

        public void SetTexture(string name, Texture value) { m_properties.SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { m_properties.SetTexture(nameID, value); }
        public Texture GetTexture(string name) { return m_properties.GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return m_properties.GetTexture(nameID); }
    }
}
