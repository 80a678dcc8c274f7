namespace VELNOZO
{
    /// <summary>
    /// A window's behaviour state: none, show, or hide.
    /// </summary>
    public enum WindowBehaviorState
    {
        eNone,
        eShow,
        eHide,
    }
}
