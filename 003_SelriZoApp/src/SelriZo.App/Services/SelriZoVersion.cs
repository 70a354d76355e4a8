/*
 * Compares version strings after stripping one leading 'v', for example to decide whether an
 * offered version is newer than the running one. Two plain decimals such as '1.9' compare as
 * numbers; anything else must parse as System.Version on both sides, or no comparison is made.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SelriZo.App.Services
{
    public static class SelriZoVersion
    {
        public static bool TryCompare(string left, string right, out int comparison)
        {
            comparison = 0;
            string normalizedLeft = Normalize(left);
            string normalizedRight = Normalize(right);
            if (normalizedLeft.Length == 0 || normalizedRight.Length == 0)
            {
                return false;
            }

            // The decimal path reads '1.10' as 1.1, so it ranks below '1.9'; '1.5' against '1.5.1'
            // goes to Version instead, where 1.5 is the lower.
            if (DecimalPattern.IsMatch(normalizedLeft) && DecimalPattern.IsMatch(normalizedRight) &&
                decimal.TryParse(normalizedLeft, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal leftDecimal) &&
                decimal.TryParse(normalizedRight, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal rightDecimal))
            {
                comparison = leftDecimal.CompareTo(rightDecimal);
                return true;
            }

            // Version needs at least two parts, so '2' against '2.0.1' cannot be compared and
            // returns false.
            if (!Version.TryParse(normalizedLeft, out Version? leftVersion) ||
                !Version.TryParse(normalizedRight, out Version? rightVersion) ||
                leftVersion is null ||
                rightVersion is null)
            {
                return false;
            }

            comparison = leftVersion.CompareTo(rightVersion);
            return true;
        }

        public static bool IsNewer(string candidate, string current)
        {
            // An uncomparable pair is never reported as newer.
            return TryCompare(candidate, current, out int comparison) && comparison > 0;
        }

        private static string Normalize(string value)
        {
            string normalized = (value ?? string.Empty).Trim();
            if (normalized.StartsWith("v", StringComparison.OrdinalIgnoreCase))
            {
                normalized = normalized[1..];
            }
            return normalized;
        }

        private static readonly Regex DecimalPattern = new Regex(@"^\d+(\.\d+)?$", RegexOptions.Compiled);
    }
}
