namespace GameState.AI
{
    /// <summary>
    /// AI option enum with a single value, eChooseBy, equal to 0.
    /// </summary>
    public enum AIOPTION
    {
        eChooseBy = 0,
    }
}
