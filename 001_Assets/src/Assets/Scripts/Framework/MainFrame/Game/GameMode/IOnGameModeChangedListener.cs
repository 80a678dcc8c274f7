namespace UnityCommon
{
    // Registered to the GameModeManager: hears each change of the current game mode.
    public interface IOnGameModeChangedListener
    {
        void OnGameModeChanged(IGameMode oldMode, IGameMode newMode);
    }
}
