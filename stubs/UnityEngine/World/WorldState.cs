// Stand-in for the global state of Unity's rendering, physics, audio and input settings (engine not available here): called members only.
namespace UnityEngine.StandIn
{
    internal static class WorldState
    {
        internal static void Reset()
        {
            RenderSettings.ResetStatics();
            LightmapSettings.ResetStatics();
            QualitySettings.ResetStatics();
            Shader.ResetStatics();
            RenderTexture.ResetStatics();
            Physics.ResetStatics();
            GL.invertCulling = false;
            GUI.color = new Color(1f, 1f, 1f, 1f);
            Gizmos.color = new Color(1f, 1f, 1f, 1f);
            Event.current = null;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Input.multiTouchEnabled = true;
            InputTimeline.Reset();
        }
    }
}
