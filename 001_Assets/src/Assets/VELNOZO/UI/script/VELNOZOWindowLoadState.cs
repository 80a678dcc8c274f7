namespace VELNOZO
{
    /// <summary>
    /// A window's load state: none, loading, or loaded.
    /// </summary>
    public enum VELNOZOWindowLoadState
    {
        eNone,
        eLoading,
        eLoaded,
    }
}
