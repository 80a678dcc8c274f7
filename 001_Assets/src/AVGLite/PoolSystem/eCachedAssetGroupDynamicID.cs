namespace PoolSystem
{
    // Which cache group a CachedAssetGroupDynamic is. The common group does not tick: its assets stay
    // until AssetCacheManager.Clear.
    public enum eCachedAssetGroupDynamicID
    {
        eCommon = 0,
    }
}
