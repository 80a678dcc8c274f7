/*
 * These are the results UnCompressManager reports through OnFinishUnCompress; Success is zero.
 */
namespace Helpers
{
    public enum CommonStateCode
    {
        Success = 0,
        FileNotFound,
        CRCError,
        UnCompressError,
        WriteError,
    }
}
