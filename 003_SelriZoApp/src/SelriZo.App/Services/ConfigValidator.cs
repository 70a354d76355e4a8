/*
 * Checks the follower rows of the NT8 and Quantower config objects before they are saved, reading
 * and writing row properties by name through reflection so one routine serves both row types.
 * ValidateAndSanitize runs ValidateRows once per platform, collecting into one shared
 * ConfigValidationResult. Each row is checked for a unique, non-empty account ID. Non-finite
 * doubles are reset to 0 in place, and then the multiplier, the non-negative amounts and counts,
 * and the required times are checked. The caller reads IsValid to decide whether to save, and
 * BuildMessage to show both the blocking errors and the silent corrections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SelriZo.App.Models;

namespace SelriZo.App.Services
{
    /// <summary>
    /// Validates the follower rule settings before save.
    ///
    /// Rule fields are optional — blank or 0 simply means the rule is switched off — but whatever
    /// the user DOES enter must be sane. Numeric fields that are empty or unreadable are reset to 0
    /// instead of blocking the save.
    /// </summary>
    public sealed class ConfigValidationResult
    {
        /// <summary>Values the user typed that make no sense — saving is blocked.</summary>
        public List<string> Errors { get; } = new List<string>();

        /// <summary>Broken values that were replaced with 0 before saving.</summary>
        public List<string> Corrections { get; } = new List<string>();

        /// <summary>
        /// Corrections never affect this: a result with only corrections is still valid.
        /// </summary>
        public bool IsValid => Errors.Count == 0;

        /// <summary>
        /// Builds the error block first and the corrections block second, each entry on its own
        /// bullet line. With one error and one correction the text is the error header, its bullet,
        /// a blank line, the corrections header and its bullet; with neither it is an empty string.
        /// </summary>
        public string BuildMessage()
        {
            var sb = new StringBuilder();
            if (Errors.Count > 0)
            {
                sb.AppendLine("Settings were NOT saved. Please fix:");
                foreach (var e in Errors) sb.Append(" • ").AppendLine(e);
            }
            if (Corrections.Count > 0)
            {
                // The blank separator line is added only when an error block was written before
                // it.
                if (sb.Length > 0) sb.AppendLine();
                sb.AppendLine("Corrected automatically:");
                foreach (var c in Corrections) sb.Append(" • ").AppendLine(c);
            }
            // TrimEnd drops the line break that the last AppendLine left behind.
            return sb.ToString().TrimEnd();
        }
    }

    public static class ConfigValidator
    {
        /// <summary>
        /// Optional numeric rule fields: 0 disables the rule, negative values are rejected.
        /// </summary>
        private static readonly string[] NonNegativeDoubleFields =
        {
            "DailyProfitTarget",
            "DailyMaxLoss",
            "TrailingDrawdownLimit",
            "AccountBalanceFloor",
            "RiskWarningBuffer",
            "ContractLimit",
            "ContractWarningBuffer",
            "EmergencyRiskValue",
            "MaxReconciliationDelta"
        };

        /// <summary>
        /// Checked only for negative values, like the double list; a name that the row type lacks
        /// reads as 0 and passes.
        /// </summary>
        private static readonly string[] NonNegativeIntFields =
        {
            "MaxOpenPositions",
            "MaxDailyTrades",
            "NewsFilterBufferMin",
            "EmergencySlTicks",
            "ExternalBracketDeferMaxMs"
        };

        /// <summary>
        /// Either config or its Followers list may be null, and that platform is then skipped. Each
        /// platform gets its own duplicate-ID set, so the same account ID on NT8 and on Quantower
        /// is allowed.
        /// </summary>
        public static ConfigValidationResult ValidateAndSanitize(Nt8ConfigFile nt8, QuantowerConfigFile quantower)
        {
            var result = new ConfigValidationResult();

            if (nt8?.Followers != null)
            {
                // Rows are handled as object so the reflection helpers treat the two follower
                // types alike.
                ValidateRows(nt8.Followers.Cast<object>().ToList(), "NT8", result);
            }

            if (quantower?.Followers != null)
            {
                ValidateRows(quantower.Followers.Cast<object>().ToList(), "Quantower", result);
            }

            return result;
        }

        private static void ValidateRows(List<object> rows, string platform, ConfigValidationResult result)
        {
            // IDs are compared case-insensitively after trimming, so 'ABC' and ' abc ' count as
            // the same account.
            var seenIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                // A null row is skipped without an error but still uses up its position, so later
                // rows keep their 1-based numbers in messages.
                if (row is null) continue;

                string accountId = (GetString(row, "AccountID") ?? string.Empty).Trim();
                // Messages name the row by its account ID when it has one, else by 1-based
                // position; for example, the third row without an ID is "NT8 follower #3".
                string label = platform + " follower " + (accountId.Length > 0 ? "'" + accountId + "'" : "#" + (i + 1));

                if (string.IsNullOrEmpty(accountId))
                {
                    result.Errors.Add($"{platform} follower #{i + 1}: Account ID is empty.");
                }
                else if (!seenIds.Add(accountId))
                {
                    // Only the second and later occurrences are reported; the first one was
                    // already added to the set.
                    result.Errors.Add($"{label}: Account ID is used more than once on {platform}. Each follower needs a unique Account ID.");
                }

                // A numeric control that was left empty parses to NaN. Treat that as "unset" (disabled).
                foreach (var prop in row.GetType().GetProperties())
                {
                    // Every readable and writable double property on the row is examined, not only
                    // those listed in NonNegativeDoubleFields.
                    if (prop.PropertyType != typeof(double) || !prop.CanRead || !prop.CanWrite) continue;
                    double raw = (double)prop.GetValue(row)!;
                    if (double.IsNaN(raw) || double.IsInfinity(raw))
                    {
                        // Multiplier has no off value, so an empty one blocks the save instead of
                        // being zeroed.
                        if (prop.Name == "Multiplier")
                        {
                            result.Errors.Add($"{label}: Multiplier is empty. Enter a value greater than 0 (1 = same size).");
                        }
                        else
                        {
                            // The row is changed in place, so the caller's config object carries
                            // the 0 when it is saved.
                            prop.SetValue(row, 0.0);
                            result.Corrections.Add($"{label}: {prop.Name} was empty and was set to 0 (rule disabled).");
                        }
                    }
                }

                double multiplier = GetDouble(row, "Multiplier");
                // NaN and infinity are excluded here because the loop above already reported them.
                // Zero and negatives are rejected; for example, -0.5 gives "it is -0.5".
                if (!double.IsNaN(multiplier) && !double.IsInfinity(multiplier) && multiplier <= 0)
                {
                    result.Errors.Add($"{label}: Multiplier must be greater than 0 (it is {multiplier.ToString("0.####", CultureInfo.InvariantCulture)}).");
                }

                // Optional rule fields: 0 / blank means the rule is OFF, and that is a valid setting.
                // Errors are only for values that cannot mean anything — a negative amount or count.
                foreach (var name in NonNegativeDoubleFields)
                {
                    // A missing property, or one that is not a double, reads as 0 and passes. NaN
                    // was already zeroed by the loop above, so it cannot slip past the < 0 test.
                    double value = GetDouble(row, name);
                    if (value < 0)
                    {
                        result.Errors.Add($"{label}: {name} is negative ({value.ToString("0.####", CultureInfo.InvariantCulture)}). Enter a positive amount, or 0 to disable the rule.");
                    }
                }

                foreach (var name in NonNegativeIntFields)
                {
                    int value = GetInt(row, name);
                    if (value < 0)
                    {
                        result.Errors.Add($"{label}: {name} is negative ({value.ToString(CultureInfo.InvariantCulture)}). Enter 0 or a positive whole number.");
                    }
                }

                // Times are mandatory where the time is what the rule uses.
                ValidateTime(row, "DailyLossResetTime", label, required: true, result);
                // Lock start and end are checked only when the lock is switched on; GetBool reads
                // a missing property as false.
                if (GetBool(row, "TimeLockEnabled"))
                {
                    ValidateTime(row, "TimeLockStart", label, required: true, result);
                    ValidateTime(row, "TimeLockEnd", label, required: true, result);
                }
                if (GetBool(row, "FridayAutoFlatten"))
                {
                    ValidateTime(row, "FridayAutoFlattenTime", label, required: true, result);
                }
            }
        }

        /// <summary>
        /// Every current caller passes required: true, so an empty value is always an error; with
        /// false, an empty value would be accepted silently.
        /// </summary>
        private static void ValidateTime(object row, string field, string label, bool required, ConfigValidationResult result)
        {
            string? value = GetString(row, field);
            if (string.IsNullOrWhiteSpace(value))
            {
                if (required)
                {
                    result.Errors.Add($"{label}: {field} is empty. Use 24-hour HH:mm, for example 17:00.");
                }
                return;
            }

            if (!IsValidTimeOfDay(value))
            {
                result.Errors.Add($"{label}: {field} '{value}' is not a valid time. Use 24-hour HH:mm, for example 17:00.");
            }
        }

        /// <summary>
        /// Accepts H:mm or HH:mm with an optional :ss, after trimming. The regex rejects forms
        /// TimeSpan would otherwise take, such as a day part like '1.02:00' or a bare number, and
        /// the range check keeps the result inside one day. For example, '7:30' passes, while '7:5'
        /// fails on the two-digit minutes.
        /// </summary>
        public static bool IsValidTimeOfDay(string? text)
        {
            if (string.IsNullOrWhiteSpace(text)) return false;
            string value = text.Trim();
            if (!Regex.IsMatch(value, @"^\d{1,2}:\d{2}(:\d{2})?$")) return false;
            return TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out var ts)
                   && ts >= TimeSpan.Zero
                   && ts < TimeSpan.FromDays(1);
        }

        /// <summary>
        /// Returns null when the property is missing or its value is not a string, which callers
        /// treat as empty.
        /// </summary>
        private static string? GetString(object row, string name)
        {
            return row.GetType().GetProperty(name)?.GetValue(row) as string;
        }

        /// <summary>
        /// GetDouble, GetInt and GetBool fall back to 0, 0 and false when the property is missing
        /// or holds another type.
        /// </summary>
        private static double GetDouble(object row, string name)
        {
            var prop = row.GetType().GetProperty(name);
            return prop?.GetValue(row) is double d ? d : 0.0;
        }

        private static int GetInt(object row, string name)
        {
            var prop = row.GetType().GetProperty(name);
            return prop?.GetValue(row) is int i ? i : 0;
        }

        private static bool GetBool(object row, string name)
        {
            var prop = row.GetType().GetProperty(name);
            return prop?.GetValue(row) is bool b && b;
        }
    }
}
