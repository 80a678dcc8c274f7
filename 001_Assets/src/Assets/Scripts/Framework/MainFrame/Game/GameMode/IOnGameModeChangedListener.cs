/*
 * Single callback that is given both the previous and the new game mode.
 */
namespace UnityCommon
{
    public interface IOnGameModeChangedListener
    {
        void OnGameModeChanged(IGameMode oldMode, IGameMode newMode);
    }
}
