/*
 * Two option enums: fade direction (none, in, out) and normal or slow speed.
 */
namespace VELNOZO
{
    public enum eFading
    {
        eNone,
        eIn,
        eOut,
    }

    public enum eSpeedType
    {
        ENormal,
        ESlow,
    }
}
