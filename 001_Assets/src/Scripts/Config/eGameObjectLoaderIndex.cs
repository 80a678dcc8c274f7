namespace ConfigData
{
    // Slot of a creature's multi-GameObject loader that an extra model (e.g. a flow object) loads into.
    public enum eGameObjectLoaderIndex
    {
        eDefault = 0,
    }
}
