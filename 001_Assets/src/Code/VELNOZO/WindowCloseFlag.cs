namespace VELNOZO
{
    // What CloseSelf does with a window: keep it, deactivate it, move it out of view, or destroy it.
    public enum WindowCloseFlag
    {
        eNone,
        eActive,
        eVisible,
        eDestroy,
    }
}
