/*
 * Ordered severities: GameLogger writes a message only when its level is at or above the
 * configured one.
 */
namespace UnityCommon
{
    public enum LogLevel
    {
        All = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        None = 4,
    }
}
