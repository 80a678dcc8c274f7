/*
 * Turns the Bloom_ImageEffect on the map camera's child camera on or off, doing nothing if the
 * camera, its child or the component is missing.
 */
using GameLogic;
using UnityEngine;

namespace GameState.Effect
{
    public class ImageEffectManager
    {
        public void SetEnableBloom(bool enable)
        {
            Cameras.MapCamera mapCamera = SceneMap.MapManager.Instance.GetMapCamera();
            if (mapCamera != null && mapCamera.ChildCamera != null)
            {
                Bloom_ImageEffect bloomeffect = mapCamera.ChildCamera.GetComponent<Bloom_ImageEffect>();
                if (bloomeffect != null)
                {
                    bloomeffect.enabled = enable;
                }
            }
        }
    }
}
