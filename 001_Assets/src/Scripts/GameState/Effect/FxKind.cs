namespace GameState
{
    // Ids of the state effects that code turns on by kind (StateEffectManager.EnableEffect).
    public enum FxKind : uint
    {
        // The dust under a walking character's feet.
        CONTINUE_DUST = 1005,
    }
}
