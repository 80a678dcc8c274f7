namespace UnityCommon
{
    // A game mode (a GameMode component of the GameModeManager), as its listeners see it.
    public interface IGameMode
    {
        string name { get; }
    }
}
