// Stand-in for Unity's UnityEngine.Gizmos (engine not available here): called members only.
namespace UnityEngine
{
    public sealed class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Each draw call here has an empty body and draws nothing, unlike Unity.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true)
        {
        }
    }
}
