/*
 * Static hooks through which the collider shapes ask for ground height and for debug drawing. The
 * fields start null and the shapes call them without checks, so they must be assigned before
 * DrawGizmos or DrawDebug runs.
 */
namespace EasyCollider2D
{
    using UnityEngine;

    public static class EasyCollider2DUtils
    {
        /// <summary>
        /// 获得当前位置的高度
        /// </summary>
        public static GetHeightDelegate s_GetHeight;

        public static DrawFanDelegate s_DrawFan;

        public static DebugFanDelegate s_DebugFan;

        public static DrawCircleDelegate s_DrawCircle;

        public static void DoneInitialize()
        {}

        public delegate void DrawFanDelegate(Vector3 center, Vector3 forward, Vector3 up, Color yellow, float radius, int angle);

        public delegate void DebugFanDelegate(Vector3 center, Vector3 forward, Vector3 up, Color yellow, float radius, int angle);

        public delegate void DrawCircleDelegate(Vector3 center, Color yellow, float radius);

        public delegate bool GetHeightDelegate(float x, float z, ref float y);
    }
}
