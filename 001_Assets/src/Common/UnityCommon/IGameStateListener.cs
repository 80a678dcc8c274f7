/*
 * Hooks for application startup and quit, and for entering or leaving game state.
 */
namespace UnityCommon
{
    public interface IGameStateListener
    {
        void StartupApplication();
        void EnterGameState();
        void LeaveGameState();
        void QuitApplication();
    }
}
