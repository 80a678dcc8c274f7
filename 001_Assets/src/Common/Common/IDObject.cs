namespace Common
{
    // An object known by a string id (an asset bundle by its name).
    public interface IDObject
    {
        string id { get; }
    }
}
