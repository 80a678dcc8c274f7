/*
 * Told of mode switches along with the other mode, and reports whether its data is ready.
 */
namespace UnityCommon
{
    public interface IGameModeListener
    {
        void EnterMode(IGameMode OldMode);
        void LeaveMode(IGameMode NewMode);
        bool IsDataReady();
    }
}
