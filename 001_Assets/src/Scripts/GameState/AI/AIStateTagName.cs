namespace GameState.AI
{
    // Tags of a pet's AI state (AIState.IsTag/SetTag): what the pet's state manager may do while the state runs.
    public enum AIStateTagName
    {
        MessageHandle = 0,
        HealingThinking = 1,
        AwayThinking = 5,
    }
}
