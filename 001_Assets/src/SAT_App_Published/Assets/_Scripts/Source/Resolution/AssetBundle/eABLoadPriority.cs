namespace AssetBundleBuilder
{
    // Order of the queued bundle loads: the lower the value, the sooner it loads (PriorityData sorts
    // on it). eSync loads at once on the caller's frame; eImportant skips the queue.
    public enum eABLoadPriority : sbyte
    {
        eSync = 0,
        eImportant = 1,
        eHigh = 2,
        eMid = 3,
        eLow = 4,
    }
}
