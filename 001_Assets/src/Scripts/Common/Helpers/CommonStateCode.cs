namespace Helpers
{
    // How a background job (unzip, CRC check) ended; 0 is success, callers test "code != 0".
    public enum CommonStateCode
    {
        Success = 0,
        FileNotFound,
        CRCError,
        UnCompressError,
        WriteError,
    }
}
