/// <summary>
/// Holds one shared zero-length string array that callers can reuse instead of allocating new empty
/// arrays.
/// </summary>
public static class CommonDefines
{
    public static readonly string[] emptyStringArray = new string[0];
}
