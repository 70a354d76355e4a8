/*
 * Decides whether a newly seen position counts toward the daily trade tally. A position with a
 * usable open time counts only when it was opened within the window around the current clock. A
 * position without one counts only after the subscription has been running longer than the startup
 * grace, so positions reported right after subscribing are left out.
 */
using System;

namespace SelriZo.Shared
{
    /// <summary>
    /// Pure daily-trade counting rule.
    /// </summary>
    public static class DailyTradeCounting
    {
        public static bool ShouldCountNewPosition(
            DateTime openTime,
            DateTime nowUtc,
            DateTime nowLocal,
            int windowSeconds,
            double secondsSinceSubscribed,
            int startupGraceSeconds)
        {
            if (!HasOpenTime(openTime))
            {
                return secondsSinceSubscribed > startupGraceSeconds;
            }

            return IsFreshlyOpened(openTime, nowUtc, nowLocal, windowSeconds);
        }

        public static bool HasOpenTime(DateTime openTime)
        {
            // The default value and any year before 2000 are both treated as "no open time", so a
            // 1999-12-31 stamp falls back to the grace rule.
            return openTime != DateTime.MinValue && openTime.Year >= 2000;
        }

        public static bool IsFreshlyOpened(DateTime openTime, DateTime nowUtc, DateTime nowLocal, int windowSeconds)
        {
            if (!HasOpenTime(openTime))
            {
                return false;
            }

            // A zero or negative window becomes 1 second. The difference is taken as an absolute
            // value, so an open time up to the window ahead of now also counts as fresh.
            int window = Math.Max(1, windowSeconds);
            bool utcFresh = Math.Abs((nowUtc - openTime).TotalSeconds) <= window;
            bool localFresh = Math.Abs((nowLocal - openTime).TotalSeconds) <= window;

            // Kind=Utc is judged against UTC, Kind=Local against local time;
            // an unspecified kind accepts either.
            if (openTime.Kind == DateTimeKind.Utc)
            {
                return utcFresh;
            }

            if (openTime.Kind == DateTimeKind.Local)
            {
                return localFresh;
            }

            return utcFresh || localFresh;
        }
    }
}
