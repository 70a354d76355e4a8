/*
 * Computes the start of the current risk period, which is the most recent daily reset time at or
 * before now, in New York time. NewYorkZone tries the Windows id and then the IANA id, and caches
 * the outcome once, even when neither exists and the cached zone is null. GetPeriodStartUtc uses a
 * fixed UTC-4 offset when handed a null zone, so callers passing NewYorkZone get the fixed offset
 * on systems lacking both ids.
 */
using System;

namespace SelriZo.Shared
{
    /// <summary>
    /// Computes risk reset time and New York trading-session boundaries.
    /// </summary>
    public static class RiskPeriodClock
    {
        private static readonly object ZoneSync = new object();
        private static TimeZoneInfo cachedZone;
        private static bool zoneResolved;

        /// <summary>
        /// Trailing-drawdown sessions follow America/New_York, including DST.
        /// </summary>
        public static TimeZoneInfo NewYorkZone
        {
            get
            {
                lock (ZoneSync)
                {
                    if (zoneResolved)
                    {
                        return cachedZone;
                    }

                    string[] ids = new string[] { "Eastern Standard Time", "America/New_York" };
                    for (int i = 0; i < ids.Length; i++)
                    {
                        try
                        {
                            // The first id that resolves wins, and lookup failures are swallowed
                            // so the next id is tried.
                            cachedZone = TimeZoneInfo.FindSystemTimeZoneById(ids[i]);
                            break;
                        }
                        catch
                        {
                        }
                    }

                    // Set even when no zone was found, so a failed lookup is not repeated on every
                    // call.
                    zoneResolved = true;
                    return cachedZone;
                }
            }
        }

        /// <summary>
        /// Parses HH:mm. Invalid or missing values default to 17:00.
        /// </summary>
        public static TimeSpan ParseResetTime(string resetTime)
        {
            TimeSpan parsed;
            if (!string.IsNullOrWhiteSpace(resetTime))
            {
                string trimmed = resetTime.Trim();
                // TimeSpan.TryParse reads a bare number as days. For example, "9" becomes nine
                // days, fails the under-one-day check, and falls back to 17:00. Negative values
                // are rejected the same way.
                if (TimeSpan.TryParse(trimmed, System.Globalization.CultureInfo.InvariantCulture, out parsed) &&
                    parsed >= TimeSpan.Zero &&
                    parsed < TimeSpan.FromDays(1))
                {
                    return parsed;
                }
            }

            return TimeSpan.FromHours(17);
        }

        /// <summary>
        /// Most recent reset boundary at or before nowUtc.
        /// With a zone, DST-safe local comparison. Without a zone, fixed UTC-4.
        /// </summary>
        public static DateTime GetPeriodStartUtc(DateTime nowUtc, string resetTime, TimeZoneInfo zone)
        {
            DateTime utc = nowUtc.Kind == DateTimeKind.Utc ? nowUtc : nowUtc.ToUniversalTime();
            TimeSpan reset = ParseResetTime(resetTime);

            if (zone == null)
            {
                DateTime fixedTime = utc.AddHours(-4);
                DateTime fixedCandidate = fixedTime.Date.Add(reset);
                // For example, with reset 17:00 and now 15:00 UTC, the fixed time is 11:00. The
                // 17:00 candidate is later than that, so the previous day's 17:00 is used, which
                // is 21:00 UTC the day before.
                DateTime fixedResult = fixedTime >= fixedCandidate ? fixedCandidate : fixedCandidate.AddDays(-1);
                return DateTime.SpecifyKind(fixedResult.AddHours(4), DateTimeKind.Utc);
            }

            // With a zone, the offset follows DST. A 17:00 reset maps to 21:00 UTC under daylight
            // time and 22:00 UTC under standard time.
            DateTime zoneTime = TimeZoneInfo.ConvertTimeFromUtc(utc, zone);
            DateTime zoneCandidate = zoneTime.Date.Add(reset);
            DateTime zoneResult = zoneTime >= zoneCandidate ? zoneCandidate : zoneCandidate.AddDays(-1);
            return ToUtc(zoneResult, zone);
        }

        public static DateTime GetPeriodStartLocal(DateTime nowUtc, string resetTime)
        {
            // Converts the UTC boundary to this machine's local time, not New York time.
            return GetPeriodStartUtc(nowUtc, resetTime, NewYorkZone).ToLocalTime();
        }

        private static DateTime ToUtc(DateTime zoneTime, TimeZoneInfo zone)
        {
            DateTime unspecified = DateTime.SpecifyKind(zoneTime, DateTimeKind.Unspecified);
            // A reset time inside the spring-forward gap does not exist locally. For example,
            // 02:30 on the change day is moved to 03:30 before conversion.
            if (zone.IsInvalidTime(unspecified))
            {
                // Advance past a spring-forward gap.
                unspecified = unspecified.AddHours(1);
            }

            return TimeZoneInfo.ConvertTimeToUtc(unspecified, zone);
        }
    }
}
