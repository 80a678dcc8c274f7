namespace VELNOZO
{
    // The groups of UI windows that can be masked (hidden) together: one bit each, so that a mask
    // value is the OR of the groups it hides (VELNOZOMaskManager.MaskWindow, GUIMaskBase.windowType).
    public enum GUIWindowType
    {
        None = 0,
        BottomUI = 1 << 0,
        HUDName = 1 << 1,
        HUDFlow = 1 << 2,
        SceneUI = 1 << 3,
        WindowUI = 1 << 4,
        ModelAnd3DUI = 1 << 5,
        UISystemMsgTip = 1 << 6,
    }
}
