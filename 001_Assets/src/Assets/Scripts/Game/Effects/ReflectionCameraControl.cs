/*
 * Inverts triangle culling only while this camera renders, and after each render points the
 * camera's target at the shared reflection texture held by MirrorReflection.
 */
using UnityEngine;

namespace GameEffects
{
    public class ReflectionCameraControl : MonoBehaviour
    {
        void OnPreRender()
        {
          GL.invertCulling = true;
        }

        void OnPostRender()
        {
           GetComponent<Camera>().targetTexture = MirrorReflection.m_ReflectionTexture;
           GL.invertCulling = false;
         }

         void OnDestroy()
     {
         GL.invertCulling = false;
     }
    }
}
