using UnityEngine;

namespace GameState.Effect
{
    public class MaterialPropertyBlockColorData
    {
        public MaterialPropertyBlock materialPropertyBlock;
        public ColorData[] colorData;
    }
}
