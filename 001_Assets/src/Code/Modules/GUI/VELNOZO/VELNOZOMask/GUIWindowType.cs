namespace VELNOZO
{
    /// <summary>
    /// Window layers as single bits, so several combine in one mask; 3 is BottomUI plus HUDName.
    /// </summary>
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
