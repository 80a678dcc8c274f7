namespace VELNOZO
{
    // The window's last played behaviour animation.
    public enum WindowBehaviorState
    {
        eNone,
        eShow,
        eHide,
    }
}
