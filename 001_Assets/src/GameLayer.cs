namespace ActorSystem
{
    // Render layers that code assigns to game objects by number.
    public enum GameLayer
    {
        UIEffectLayer = 5,
    }
}
