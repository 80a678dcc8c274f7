/*
 * Loader index enum holding only the default index, zero.
 */
namespace ConfigData
{
    public enum eGameObjectLoaderIndex
    {
        eDefault = 0,
    }
}
