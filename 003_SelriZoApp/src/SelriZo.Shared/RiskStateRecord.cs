/*
 * Defines a per-account risk state record and a store that writes records as one JSON object per
 * line and reads them back keyed by account. Save writes every record to a uniquely named temp
 * file beside the target. It then swaps that file in with File.Replace, or File.Move when no
 * target exists. Load and Parse skip bad lines and treat a missing or unreadable file as empty.
 * FindForPeriod returns a record only when its period start matches the caller's to within one
 * second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SelriZo.Shared
{
    /// <summary>
    /// Dynamic day-start risk state the Copier persists so a restart can
    /// resume the same trading day's state.
    ///
    /// Scoped to the trading day via <see cref="RiskPeriodStartUtcTicks"/>:
    /// a record saved in an earlier period is not applied.
    /// </summary>
    public sealed class RiskStateRecord
    {
        /// <summary>
        /// Used as the store key: records with a blank id are skipped by both Serialize and Parse,
        /// and lookups ignore case.
        /// </summary>
        public string AccountID { get; set; } = string.Empty;

        /// <summary>
        /// Trading-day identity: the start of the period this state belongs
        /// to (New York reset boundary in UTC).
        /// </summary>
        public long RiskPeriodStartUtcTicks { get; set; }

        public double Baseline { get; set; }

        /// <summary>Realized P&amp;L at day start.</summary>
        public double BaselineRealizedPnl { get; set; }

        public double HighWatermark { get; set; }
        public bool Disabled { get; set; }
        public string DisableReason { get; set; } = string.Empty;

        /// <summary>True after a user Unlock.</summary>
        public bool IsManuallyUnlocked { get; set; }

        /// <summary>True when the disable was a news guard.</summary>
        public bool WasNewsDisabled { get; set; }

        public int DailyTradesCount { get; set; }
        /// <summary>
        /// Left out of Fingerprint, so two records that differ only in when they were saved compare
        /// equal.
        /// </summary>
        public long SavedUtcTicks { get; set; }

        /// <summary>
        /// Content identity of the record: every persisted field except
        /// <see cref="SavedUtcTicks"/>.
        /// </summary>
        public string Fingerprint()
        {
            // The "R" format and invariant culture make each double round-trip to the same text on
            // any machine culture. Any change in value therefore changes the fingerprint.
            return AccountID + "|" +
                RiskPeriodStartUtcTicks.ToString(CultureInfo.InvariantCulture) + "|" +
                Baseline.ToString("R", CultureInfo.InvariantCulture) + "|" +
                BaselineRealizedPnl.ToString("R", CultureInfo.InvariantCulture) + "|" +
                HighWatermark.ToString("R", CultureInfo.InvariantCulture) + "|" +
                (Disabled ? "1" : "0") + "|" +
                (DisableReason ?? string.Empty) + "|" +
                (IsManuallyUnlocked ? "1" : "0") + "|" +
                (WasNewsDisabled ? "1" : "0") + "|" +
                DailyTradesCount.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Atomic JSON-lines store for risk day-start state (temp file + File.Replace),
    /// so readers never see a torn payload.
    /// </summary>
    public static class RiskStateStore
    {
        /// <summary>
        /// A null sequence gives an empty string. Null records and records with a blank AccountID
        /// are skipped, so the output may hold fewer lines than there are records.
        /// </summary>
        public static string Serialize(IEnumerable<RiskStateRecord> records)
        {
            StringBuilder sb = new StringBuilder();
            if (records == null)
            {
                return sb.ToString();
            }

            foreach (RiskStateRecord r in records)
            {
                if (r == null || string.IsNullOrWhiteSpace(r.AccountID))
                {
                    continue;
                }

                sb.Append('{');
                TradeMessageJson.Append(sb, "AccountID", r.AccountID).Append(',');
                TradeMessageJson.Append(sb, "RiskPeriodStartUtcTicks", r.RiskPeriodStartUtcTicks).Append(',');
                TradeMessageJson.Append(sb, "Baseline", JsonNumberSafety.Finite(r.Baseline)).Append(',');
                TradeMessageJson.Append(sb, "BaselineRealizedPnl", JsonNumberSafety.Finite(r.BaselineRealizedPnl)).Append(',');
                TradeMessageJson.Append(sb, "HighWatermark", JsonNumberSafety.Finite(r.HighWatermark)).Append(',');
                // Booleans are written as bare JSON true or false literals.
                sb.Append("\"Disabled\":").Append(r.Disabled ? "true" : "false").Append(',');
                TradeMessageJson.Append(sb, "DisableReason", r.DisableReason ?? string.Empty).Append(',');
                sb.Append("\"IsManuallyUnlocked\":").Append(r.IsManuallyUnlocked ? "true" : "false").Append(',');
                sb.Append("\"WasNewsDisabled\":").Append(r.WasNewsDisabled ? "true" : "false").Append(',');
                TradeMessageJson.Append(sb, "DailyTradesCount", r.DailyTradesCount).Append(',');
                TradeMessageJson.Append(sb, "SavedUtcTicks", r.SavedUtcTicks);
                // Each object ends with '\n', which is the separator Parse splits on.
                sb.Append('}').Append('\n');
            }

            return sb.ToString();
        }

        public static Dictionary<string, RiskStateRecord> Parse(string content)
        {
            Dictionary<string, RiskStateRecord> map =
                new Dictionary<string, RiskStateRecord>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(content))
            {
                return map;
            }

            // Trimming each piece after splitting on '\n' also removes a trailing '\r', so CRLF
            // files parse too.
            string[] lines = content.Split('\n');
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                // Blank lines and lines that are not a single brace-wrapped object are ignored.
                if (line.Length < 2 || line[0] != '{' || line[line.Length - 1] != '}')
                {
                    continue;
                }

                // The try covers one line, so an exception while reading its fields drops only
                // that line.
                try
                {
                    RiskStateRecord r = new RiskStateRecord();
                    r.AccountID = TradeMessageJson.GetString(line, "AccountID");
                    r.RiskPeriodStartUtcTicks = TradeMessageJson.GetLong(line, "RiskPeriodStartUtcTicks");
                    r.Baseline = TradeMessageJson.GetDouble(line, "Baseline");
                    r.BaselineRealizedPnl = TradeMessageJson.GetDouble(line, "BaselineRealizedPnl");
                    r.HighWatermark = TradeMessageJson.GetDouble(line, "HighWatermark");
                    r.Disabled = TradeMessageJson.GetBool(line, "Disabled");
                    r.DisableReason = TradeMessageJson.GetString(line, "DisableReason");
                    r.IsManuallyUnlocked = TradeMessageJson.GetBool(line, "IsManuallyUnlocked");
                    r.WasNewsDisabled = TradeMessageJson.GetBool(line, "WasNewsDisabled");
                    r.DailyTradesCount = (int)TradeMessageJson.GetLong(line, "DailyTradesCount");
                    r.SavedUtcTicks = TradeMessageJson.GetLong(line, "SavedUtcTicks");

                    if (!string.IsNullOrWhiteSpace(r.AccountID))
                    {
                        // When an account id appears more than once, ignoring case, the later line
                        // wins.
                        map[r.AccountID] = r;
                    }
                }
                catch
                {
                }
            }

            return map;
        }

        /// <summary>
        /// Any failure returns an empty case-insensitive map, so callers cannot tell a missing file
        /// from an unreadable one.
        /// </summary>
        public static Dictionary<string, RiskStateRecord> Load(string path)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                {
                    return new Dictionary<string, RiskStateRecord>(StringComparer.OrdinalIgnoreCase);
                }

                return Parse(SharedFileReader.ReadAllText(path));
            }
            catch
            {
                return new Dictionary<string, RiskStateRecord>(StringComparer.OrdinalIgnoreCase);
            }
        }

        public static bool Save(string path, IEnumerable<RiskStateRecord> records)
        {
            string tempPath = string.Empty;
            try
            {
                string directory = Path.GetDirectoryName(path);
                if (!string.IsNullOrWhiteSpace(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // The temp file sits beside the target with a GUID in its name. It therefore stays
                // in the same directory for the replace or move, and concurrent saves get distinct
                // temp names.
                tempPath = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
                // No byte-order mark is written, so the first line starts with '{' as Parse's line
                // check requires.
                File.WriteAllText(tempPath, Serialize(records), new UTF8Encoding(false));

                if (File.Exists(path))
                {
                    // Atomic replacement for the entire multi-account file.
                    File.Replace(tempPath, path, null);
                }
                else
                {
                    File.Move(tempPath, path);
                }

                return true;
            }
            catch
            {
                // On failure, the temp file is removed on a best-effort basis and false is
                // returned. A failed delete is ignored.
                try
                {
                    if (tempPath.Length > 0 && File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }
                }
                catch
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the saved record for <paramref name="accountId"/> only when it
        /// belongs to the CURRENT risk period; null otherwise (fresh day).
        /// </summary>
        public static RiskStateRecord FindForPeriod(
            IDictionary<string, RiskStateRecord> records,
            string accountId,
            long currentPeriodStartUtcTicks)
        {
            // ContainsKey uses the dictionary's own comparer, which is case-insensitive for maps
            // from Parse or Load.
            if (records == null || string.IsNullOrWhiteSpace(accountId) || !records.ContainsKey(accountId))
            {
                return null;
            }

            RiskStateRecord r = records[accountId];
            if (r == null)
            {
                return null;
            }

            // Stale if from an earlier period (new trading day).
            if (Math.Abs(r.RiskPeriodStartUtcTicks - currentPeriodStartUtcTicks) > TimeSpan.TicksPerSecond)
            {
                // The gap is checked in both directions. A record from the previous day is 24
                // hours, or 864,000,000,000 ticks, away and is rejected, and a record from a later
                // period is rejected as well.
                return null;
            }

            return r;
        }
    }
}
