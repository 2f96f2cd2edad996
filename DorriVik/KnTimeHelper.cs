using System;

namespace DorriVik
{
    /// <summary>
    /// Unix timestamps (seconds since 1970-01-01 UTC) to local time and back, and day-of-week
    /// labels.
    /// </summary>
    public static class KnTimeHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static readonly string[] WeekNames = { "日", "一", "二", "三", "四", "五", "六" };

        public static DateTime StampToDateTime(long timeStamp)
        {
            return Epoch.AddSeconds(timeStamp).ToLocalTime();
        }

        public static DateTime StampToDateTime(string timeStamp)
        {
            return StampToDateTime(long.Parse(timeStamp.Trim()));
        }

        /// <summary>
        /// Local time to Unix seconds.
        /// </summary>
        public static long ConvertDateTimeInt(DateTime time)
        {
            return (long)Math.Floor((ToUtc(time) - Epoch).TotalSeconds);
        }

        /// <summary>
        /// Local time to Unix seconds; DateTime.MinValue gives a negative value.
        /// </summary>
        public static long ConvertDataTimeToLong(DateTime time)
        {
            return ConvertDateTimeInt(time);
        }

        /// <summary>
        /// Local time to Unix milliseconds.
        /// </summary>
        public static long ConvertDatatime(DateTime time)
        {
            return (long)Math.Floor((ToUtc(time) - Epoch).TotalMilliseconds);
        }

        /// <summary>
        /// "日", "一" ... "六".
        /// </summary>
        public static string DayOfWeekToString(DayOfWeek dayOfWeek)
        {
            return WeekNames[(int)dayOfWeek];
        }

        /// <summary>
        /// Calendar column of the day, Sunday first (0) to Saturday (6).
        /// </summary>
        public static int DayOfWeekToInt(DayOfWeek dayOfWeek)
        {
            return (int)dayOfWeek;
        }

        /// <summary>
        /// Header text of calendar column index (0 = Sunday).
        /// </summary>
        public static string IntToDayOfWeek(int index)
        {
            return WeekNames[((index % 7) + 7) % 7];
        }

        private static DateTime ToUtc(DateTime time)
        {
            if (time == DateTime.MinValue || time == DateTime.MaxValue)
            {
                return DateTime.SpecifyKind(time, DateTimeKind.Utc);
            }
            return time.Kind == DateTimeKind.Utc ? time : time.ToUniversalTime();
        }
    }
}
