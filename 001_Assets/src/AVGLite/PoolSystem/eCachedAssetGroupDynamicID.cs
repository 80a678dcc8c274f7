/*
 * Group IDs for cached assets; eCommon, with value 0, is the only one.
 */
namespace PoolSystem
{
    public enum eCachedAssetGroupDynamicID
    {
        eCommon = 0,
    }
}
