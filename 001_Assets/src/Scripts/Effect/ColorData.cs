/*
 * Writes the blend of two colors at t into a property block under a shader property id.
 */
using UnityEngine;

namespace GameState.Effect
{
    public class ColorData
    {
        public int nameId;
        public Color startColor;
        public Color endColor;

        public void Lerp(MaterialPropertyBlock block, float t)
        {
            block.SetColor(nameId, Color.Lerp(startColor, endColor, t));
        }
    }
}
