namespace GameState
{
    /// <summary>
    /// Skill interrupt result: none, stiff, or channel.
    /// </summary>
    public enum eSkillInterruptRet
    {
        SIRT_NONE = 0,
        SIRT_STIFF = 1,
        SIRT_CHANNEL = 2,
    }
}
