namespace VELNOZO
{
    // Which fade a progress bar is running.
    public enum eFading
    {
        eNone,
        eIn,
        eOut,
    }

    // How fast a progress bar's value follows its target.
    public enum eSpeedType
    {
        ENormal,
        ESlow,
    }
}
