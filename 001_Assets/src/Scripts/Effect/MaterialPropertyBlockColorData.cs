using UnityEngine;

namespace GameState.Effect
{
    // One renderer's property block and the colours a fade drives through it.
    public class MaterialPropertyBlockColorData
    {
        public MaterialPropertyBlock materialPropertyBlock;
        public ColorData[] colorData;
    }
}
