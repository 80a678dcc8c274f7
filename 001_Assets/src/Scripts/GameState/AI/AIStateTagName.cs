namespace GameState.AI
{
    public enum AIStateTagName
    {
        MessageHandle = 0,
        HealingThinking = 1,
        AwayThinking = 5,
    }
}
