namespace UnityCommon
{
    // Registered to a GameMode: hears it being entered and left, and tells whether its data is ready.
    public interface IGameModeListener
    {
        void EnterMode(IGameMode OldMode);
        void LeaveMode(IGameMode NewMode);
        bool IsDataReady();
    }
}
