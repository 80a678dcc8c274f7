/*
 * Converts between timestamps, seconds of the day and display strings. GetNowLongTime and
 * GetTodayLongTime count seconds since 1970-01-01 from local wall-clock values, and
 * GetStoreLongTime turns a stored offset into a timestamp. The formatting methods split a second
 * count into days using EngineConstant.ONE_DAY_SECONDS, break the remainder into hours, minutes
 * and seconds through GetBeijingTimeFromSecond, and build text from those parts with unit words
 * from Language.Get.
 */
using System;
using WeldaNix;

namespace Helpers
{
    public static class TimeHelper
    {
        //linux下的时间戳 为 1970年1月1日  所以 2010-01-01 0:0:0 为 1 262 275 200  s
        const int basetime = 1262275200;
        /// <summary>
        /// 获得当前的精确到秒的时间戳
        /// </summary>
        /// <returns></returns>
        public static int GetNowLongTime()
        {
            // DateTime.Now is local time and the parsed date has no zone, so the difference
            // includes the device's UTC offset; the int cast drops fractional seconds.
            int longTimes = (int)((DateTime.Now - DateTime.Parse("1970-1-1")).TotalSeconds);
			return longTimes;
        }

        /// <summary>
        /// 获得当前天精确到秒的时间戳
        /// </summary>
        /// <returns></returns>
        public static int GetTodayLongTime()
        {
            // Same as GetNowLongTime but measured from local midnight, which gives the timestamp
            // at the start of today.
            int longTimes = (int)((DateTime.Today - DateTime.Parse("1970-1-1")).TotalSeconds);
			return longTimes;
        }

        /// <summary>
        /// 获得储存的时间戳
        /// </summary>
        /// <returns></returns>
        public static int GetStoreLongTime(int time)
        {
            // Adds the stored value and a fixed 8 hours (28800 s) to the base; for time 0 the
            // result is 1262275200 + 28800 = 1262304000.
            int longTimes = (int)(basetime + time + TimeSpan.FromHours(8).TotalSeconds);
            return longTimes;
        }

        public static int GetNowBeijingTime()
        {
            int hour = DateTime.Now.Hour;
            int minute = DateTime.Now.Minute;
            int second = DateTime.Now.Second;
            // Seconds since local midnight from the device clock; for example, 10:05:30 gives
            // 36000 + 300 + 30 = 36330.
            int length = hour*3600 + minute*60 + second;
            return length;
        }

        public static int GetBeijingTimeOnSecond(int hour,int minite,int second)
        {
            return hour*3600 + minite*60 + second;
        }

        public static void GetBeijingTimeFromSecond(int times,out int hour,out int minute,out int second)
        {
            // Inverse of GetBeijingTimeOnSecond: 3661 gives hour 1, minute 1, second 1. Hours are
            // not capped, so 90000 gives hour 25.
            hour = times/3600;
            minute = (times%3600)/60;
            second = (times%3600)%60;
        }

        public static string GetTimeOnChinese(int time)
        {
            int hour;
            int minite;
            int second;

            string showLang = null;

            string hourStr=null;
            string miniteStr=null;
            string secondStr=null;
            string dayStr=null;

            int day = 0;
            int left = 0;

            GetBeijingTimeFromSecond(time,out hour,out minite,out second);
            day = time/EngineConstant.ONE_DAY_SECONDS;
            left = time%EngineConstant.ONE_DAY_SECONDS;
            // Only the remainder left after whole days feeds the hour, minute and second parts, so
            // hours stay below a day here.
            GetBeijingTimeFromSecond(left, out hour,out minite,out second);

            if (day != 0)
            {
                dayStr = day + Language.Get("time_day");
            }
            if (hour != 0)
            {
                hourStr = hour + Language.Get("xiaoshi");
            }
            if (minite != 0)
            {
                miniteStr = minite + Language.Get("fenzhong");
            }
            if(second != 0)
            {
                secondStr = second + Language.Get("miao");
            }
            // When all four parts are zero, the result is an explicit zero-seconds string instead
            // of an empty one. Otherwise zero parts are left out, so 3605 gives the hour text
            // followed by the seconds text with no minutes.
            if(day == 0&&hour==0&&minite==0&&second == 0)
            {
                return 0 + Language.Get("miao");
            }

            showLang = dayStr + hourStr + miniteStr + secondStr;
            return showLang;
        }

        public static string GetTimeOnStandred(int time)
        {
            int hour;
            int minite;
            int second;

            string showLang = null;

            int day = 0;
            int left = 0;

            GetBeijingTimeFromSecond(time, out hour, out minite, out second);
            day = time / EngineConstant.ONE_DAY_SECONDS;
            left = time % EngineConstant.ONE_DAY_SECONDS;
            GetBeijingTimeFromSecond(left, out hour, out minite, out second);
            // Hours, minutes and seconds always have two digits, so 3661 gives 01:01:01; a nonzero
            // day count is put in front with no separator.
            showLang = string.Format("{0:00}", hour) + ":" + string.Format("{0:00}", minite) + ":" + string.Format("{0:00}", second);
            if (day != 0)
            {
                showLang = string.Format("{0}", day) + showLang;
            }
            return showLang;
        }

        public static string GetTimeOnTwoBit(int time)
        {
            int hour;
            int minite;
            int second;

            string hourStr = null;
            string miniteStr = null;
            string secondStr = null;
            string dayStr = null;

            int day = 0;
            int left = 0;

            GetBeijingTimeFromSecond(time, out hour, out minite, out second);
            day = time / EngineConstant.ONE_DAY_SECONDS;
            left = time % EngineConstant.ONE_DAY_SECONDS;
            GetBeijingTimeFromSecond(left, out hour, out minite, out second);
            int showBit = 0;
            if (day > 0)
            {
                dayStr = day + Language.Get("time_day");
                showBit += 1;
            }
            if (hour > 0)
            {
                hourStr = hour + Language.Get("xiaoshi");
                showBit += 1;
            }
            // At most two units are shown, counting from the largest nonzero one; when both days
            // and hours are present, the result stops here.
            if (showBit >= 2)
            {
                return dayStr + hourStr;
            }
            if (minite > 0)
            {
                miniteStr = minite + Language.Get("fenzhong");
                showBit += 1;
            }
            if (showBit >= 2)
            {
                return dayStr + hourStr + miniteStr;
            }
            // For any non-negative input this branch always runs when fewer than two units were
            // collected, so 3605 gives hours then seconds, and 0 gives zero seconds.
            if (second >=0)
            {
                secondStr = second + Language.Get("miao");
                showBit += 1;
            }
            return dayStr + hourStr + miniteStr + secondStr;
        }
    }
}
