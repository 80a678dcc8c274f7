// Stand-in for Unity's UnityEngine.Shader and ShaderVariantCollection (engine not available here): called members only.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        private static readonly HashSet<string> s_globalKeywords = new HashSet<string>();
        private static readonly Dictionary<int, object> s_globals = new Dictionary<int, object>();

        public Shader()
        {
        }

        internal static void ResetStatics()
        {
            lock (s_lock)
            {
                s_globalKeywords.Clear();
                s_globals.Clear();
            }
        }

        internal Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>
        /// Both values are fixed here, whereas Unity reports whether the shader runs on the current
        /// hardware and gives the render queue the shader itself declares.
        /// </summary>
        public bool isSupported { get { return true; } }
        public int renderQueue { get { return 2000; } }

        /// <summary>
        /// Any non-null name yields a shader, created on first lookup and cached, whereas Unity
        /// returns null for a name that matches no shader.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            lock (s_lock)
            {
                Shader shader;
                if (!s_shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader(name);
                    s_shaders[name] = shader;
                }
                return shader;
            }
        }

        public static int PropertyToID(string name)
        {
            if (name == null)
            {
                name = string.Empty;
            }
            lock (s_lock)
            {
                int id;
                if (!s_propertyIds.TryGetValue(name, out id))
                {
                    id = s_propertyIds.Count + 1;
                    s_propertyIds[name] = id;
                }
                return id;
            }
        }

        public static void WarmupAllShaders()
        {
        }

        public static void EnableKeyword(string keyword)
        {
            lock (s_lock)
            {
                s_globalKeywords.Add(keyword);
            }
        }

        public static void DisableKeyword(string keyword)
        {
            lock (s_lock)
            {
                s_globalKeywords.Remove(keyword);
            }
        }

        public static bool IsKeywordEnabled(string keyword)
        {
            lock (s_lock)
            {
                return s_globalKeywords.Contains(keyword);
            }
        }

        private static void SetGlobal(int id, object value)
        {
            lock (s_lock)
            {
                s_globals[id] = value;
            }
        }

        public static void SetGlobalColor(string name, Color value) { SetGlobal(PropertyToID(name), value); }
        public static void SetGlobalVector(string name, Vector4 value) { SetGlobal(PropertyToID(name), value); }
        public static void SetGlobalTexture(string name, Texture value) { SetGlobal(PropertyToID(name), value); }
    }

    public sealed class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }

        public void WarmUp()
        {
            isWarmedUp = true;
        }
    }
}
