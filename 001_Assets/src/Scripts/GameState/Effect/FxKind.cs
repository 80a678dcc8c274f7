namespace GameState
{
    public enum FxKind : uint
    {
        // The dust under a walking character's feet.
        CONTINUE_DUST = 1005,
    }
}
