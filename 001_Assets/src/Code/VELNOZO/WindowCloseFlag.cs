namespace VELNOZO
{
    /// <summary>
    /// Close mode of a window: none, active, visible, or destroy.
    /// </summary>
    public enum WindowCloseFlag
    {
        eNone,
        eActive,
        eVisible,
        eDestroy,
    }
}
