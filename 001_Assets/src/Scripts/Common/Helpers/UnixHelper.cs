/*
 * Converts between the current UTC time and seconds since the Unix epoch.
 */
using System;

namespace Helpers
{
    public static class UnixHelper
    {
        static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static double UnixTimestamp()
        {
            return (DateTime.UtcNow - s_Epoch).TotalSeconds;
        }

        public static uint UnixShortTimestamp()
        {
            // The cast drops the fractional seconds, so 1.9 becomes 1.
            return (uint)UnixTimestamp();
        }

        public static DateTime ShortUnixTimeToDateTime(uint time)
        {
            // The result is in local time.
            return s_Epoch.AddSeconds(time).ToLocalTime();
        }
    }
}
