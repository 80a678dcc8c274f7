namespace UnityCommon
{
    // Controls and models registered to the GameModeManager hear the application's and the game's state changes.
    public interface IGameStateListener
    {
        void StartupApplication();
        void EnterGameState();
        void LeaveGameState();
        void QuitApplication();
    }
}
