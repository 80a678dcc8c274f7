namespace UpdateSystem
{
    // Where the local copy of an asset bundle file is: the writable folder (downloaded updates),
    // the package's streaming assets, or nowhere.
    public enum eFileLocation
    {
        eNone = 0,
        eWritablePath,
        eStreamingAsset,
    }
}
