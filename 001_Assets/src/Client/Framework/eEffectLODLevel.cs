namespace Framework
{
    // Effect detail levels, as the effect calls take them (an int; 0 is the fullest detail).
    public static class eEffectLODLevel
    {
        public const int EffectLOD0 = 0;
    }
}
