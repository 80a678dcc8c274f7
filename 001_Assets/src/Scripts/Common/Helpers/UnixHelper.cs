using System;

namespace Helpers
{
    // Unix time (seconds since 1970-01-01 UTC): the server's clock unit. "Short" is the 32-bit whole-second form.
    public static class UnixHelper
    {
        static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static double UnixTimestamp()
        {
            return (DateTime.UtcNow - s_Epoch).TotalSeconds;
        }

        public static uint UnixShortTimestamp()
        {
            return (uint)UnixTimestamp();
        }

        public static DateTime ShortUnixTimeToDateTime(uint time)
        {
            return s_Epoch.AddSeconds(time).ToLocalTime();
        }
    }
}
