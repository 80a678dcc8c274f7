namespace UpdateSystem
{
    /// <summary>
    /// Where an update file lives: none, the writable path, or streaming assets.
    /// </summary>
    public enum eFileLocation
    {
        eNone = 0,
        eWritablePath,
        eStreamingAsset,
    }
}
