using UnityEngine;

namespace GameEffects
{
    // Planar mirror: the reflection camera (ReflectionCameraControl) renders into the shared texture.
    public class MirrorReflection : MonoBehaviour
    {
        public float m_ClipPlaneOffset = 0.07f;
        public static RenderTexture m_ReflectionTexture;
    }
}
