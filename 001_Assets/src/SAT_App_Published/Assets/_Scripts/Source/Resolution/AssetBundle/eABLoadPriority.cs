/*
 * Load priority levels stored in a signed byte, from eSync (0) to eLow (4).
 */
namespace AssetBundleBuilder
{
    public enum eABLoadPriority : sbyte
    {
        eSync = 0,
        eImportant = 1,
        eHigh = 2,
        eMid = 3,
        eLow = 4,
    }
}
