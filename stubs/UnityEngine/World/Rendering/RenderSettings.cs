// Stand-in for Unity's UnityEngine.Light, RenderSettings, LightmapSettings, LightmapData, QualitySettings, Graphics and GL (engine not available here): called members only.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float intensity { get; set; } = 1f;
    }

    public sealed class RenderSettings : Object
    {
        private static Material s_skybox;
        private static bool s_skyboxSet;

        static RenderSettings()
        {
            ResetStatics();
        }

        internal static void ResetStatics()
        {
            fog = false;
            fogMode = FogMode.ExponentialSquared;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            s_skybox = null;
            s_skyboxSet = false;
        }

        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }

        public static Material skybox
        {
            get
            {
                if (!s_skyboxSet)
                {
                    s_skybox = new Material(Shader.Find("Skybox/Procedural"));
                    s_skybox.name = "Default-Skybox";
                    s_skyboxSet = true;
                }
                return s_skybox;
            }
            set
            {
                s_skybox = value;
                s_skyboxSet = true;
            }
        }
    }

    public sealed class LightmapData
    {
    }

    public sealed class LightmapSettings : Object
    {
        private static LightmapData[] s_lightmaps = new LightmapData[0];

        internal static void ResetStatics()
        {
            s_lightmaps = new LightmapData[0];
        }

    }

    public sealed class QualitySettings : Object
    {
        private static readonly string[] s_names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_level;

        static QualitySettings()
        {
            ResetStatics();
        }

        internal static void ResetStatics()
        {
            s_level = s_names.Length - 1;
            lodBias = 2f;
            masterTextureLimit = 0;
            vSyncCount = 1;
            antiAliasing = 0;
            anisotropicFiltering = AnisotropicFiltering.Enable;
            blendWeights = BlendWeights.FourBones;
            billboardsFaceCameraPosition = true;
            softParticles = true;
        }

        public static string[] names { get { return (string[])s_names.Clone(); } }
        public static float lodBias { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static BlendWeights blendWeights { get; set; }
        public static bool billboardsFaceCameraPosition { get; set; }
        public static bool softParticles { get; set; }

        public static int GetQualityLevel()
        {
            return s_level;
        }

        /// <summary>
        /// This stub only stores the index and ignores applyExpensiveChanges, whereas Unity also
        /// switches lodBias, vSyncCount, antiAliasing and the other settings to those of the chosen
        /// level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index >= 0 && index < s_names.Length)
            {
                s_level = index;
            }
        }
    }

    public class Graphics
    {
        /// <summary>
        /// The empty body leaves dest unchanged, whereas Unity draws source into dest through the
        /// material's given pass.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
        }
    }

    public sealed class GL
    {
        public static bool invertCulling { get; set; }
    }
}
