/*
 * Keeps a clip-plane offset of 0.07 by default and one reflection texture shared by all instances.
 */
using UnityEngine;

namespace GameEffects
{
    public class MirrorReflection : MonoBehaviour
    {
        public float m_ClipPlaneOffset = 0.07f;
        public static RenderTexture m_ReflectionTexture;
    }
}
