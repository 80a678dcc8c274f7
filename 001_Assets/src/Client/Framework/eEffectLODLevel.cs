/*
 * Effect LOD level constants, where EffectLOD0 is level 0.
 */
namespace Framework
{
    public static class eEffectLODLevel
    {
        public const int EffectLOD0 = 0;
    }
}
