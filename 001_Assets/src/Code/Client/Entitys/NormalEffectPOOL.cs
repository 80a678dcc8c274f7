namespace ConfigData
{
    /// <summary>
    /// Const values are compiled into callers, so rebuild the users after changing them.
    /// </summary>
    public static class NormalEffectPOOL
    {
        // The footprints of the guide line toward a destination.
        public const int Race_TRACK_ID = 1020;
    }
}
