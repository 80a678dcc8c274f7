namespace ConfigData
{
    // Ids (effectconfig) of the common effects that the game plays by itself.
    public static class NormalEffectPOOL
    {
        // The footprints of the guide line toward a destination.
        public const int Race_TRACK_ID = 1020;
    }
}
