namespace VELNOZO
{
    // Where VELNOZORawImageLoader reads its texture from.
    public enum PathType
    {
        streamingAsset,
        localFiles,
        absoluteURL,
    }
}
