/*
 * Holds time constants; ONE_DAY_SECONDS is 86400.
 */
namespace WeldaNix
{
    public static class EngineConstant
    {
        public const int ONE_DAY_SECONDS = 24 * 60 * 60;
    }
}
