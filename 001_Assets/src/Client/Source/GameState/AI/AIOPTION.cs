namespace GameState.AI
{
    // Keys of the AI options the scripts set on a creature's AI (AIStateManager.SetAIOption/GetAIOption).
    public enum AIOPTION
    {
        eChooseBy = 0,
    }
}
