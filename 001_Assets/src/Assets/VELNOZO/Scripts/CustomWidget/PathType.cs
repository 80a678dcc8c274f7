/*
 * Where a path points: streaming assets, local files, or an absolute URL.
 */
namespace VELNOZO
{
    public enum PathType
    {
        streamingAsset,
        localFiles,
        absoluteURL,
    }
}
