/*
 * Loads trade executions and order latency records from JSON-lines journal files and exposes
 * filtered views of them as observable collections for a history screen. LoadDataAsync reads every
 * matching file into the unfiltered lists _allTrades and _allLatencies, drops repeated Quantower
 * entry snapshots, rebuilds the account and platform choices, then runs ApplyFilters. Each change
 * to a selected filter value reruns ApplyFilters, which refills Trades and replaces LatencyRecords
 * through LatencyTimelineBuilder.Build. Date ranges compare calendar dates in US Eastern time, or
 * in local time when that zone cannot be found.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Linq;
using SelriZo.Shared;
using SelriZo.App.Services;
using SelriZo.App.Models;
using System.Text.Json;
using System.Collections.Generic;

namespace IxlaNia.ViewModels
{
    public partial class HistoryViewModel : ObservableObject
    {
        /// <summary>
        /// Set once by the static constructor and shared by every date comparison, so all filters
        /// agree on where a day starts.
        /// </summary>
        private static readonly TimeZoneInfo _nyTimeZone;
        static HistoryViewModel()
        {
            // FindSystemTimeZoneById throws when the id is not known to the host, and the catch
            // then falls back to the machine's local zone instead of failing type initialisation.
            try { _nyTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time"); }
            catch { _nyTimeZone = TimeZoneInfo.Local; }
        }
        /// <summary>
        /// Treats the ticks as UTC, so a record at 03:00 UTC lands on the previous evening in
        /// Eastern time and therefore counts toward the previous calendar day.
        /// </summary>
        private DateTime GetNyTime(long ticks) => TimeZoneInfo.ConvertTimeFromUtc(new DateTime(ticks, DateTimeKind.Utc), _nyTimeZone);

        [ObservableProperty]
        private bool _isLoading;

        /// <summary>
        /// Filtered, newest-first executions bound by the view; ApplyFilters clears and refills it
        /// in place rather than replacing the collection.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<TradeExecution> _trades = new ObservableCollection<TradeExecution>();

        /// <summary>
        /// Unfiltered source sets that all filter passes read; LoadDataAsync replaces them and
        /// nothing else writes them.
        /// </summary>
        private List<TradeExecution> _allTrades = new List<TradeExecution>();
        private List<OrderLatencyRecord> _allLatencies = new List<OrderLatencyRecord>();

        [ObservableProperty]
        private ObservableCollection<LatencyLeaderRow> _latencyRecords = new ObservableCollection<LatencyLeaderRow>();

        [ObservableProperty]
        private ObservableCollection<string> _availableAccounts = new ObservableCollection<string>();

        /// <summary>
        /// "All Accounts" is a sentinel meaning no account restriction; ApplyFilters and
        /// UpdateFilterOptions compare against this exact string.
        /// </summary>
        private string _selectedAccount = "All Accounts";
        public string SelectedAccount
        {
            get => _selectedAccount;
            set
            {
                // SetProperty returns false when the value is unchanged, so picking the same entry
                // again does not refilter.
                if (SetProperty(ref _selectedAccount, value))
                {
                    ApplyFilters();
                }
            }
        }

        [ObservableProperty]
        private ObservableCollection<string> _availablePlatforms = new ObservableCollection<string>();

        private string _selectedPlatform = "All Platforms";
        public string SelectedPlatform
        {
            get => _selectedPlatform;
            set
            {
                if (SetProperty(ref _selectedPlatform, value))
                {
                    ApplyFilters();
                }
            }
        }

        /// <summary>
        /// "All" disables the side filter; any other value must equal an execution's Side, ignoring
        /// case.
        /// </summary>
        private string _selectedSide = "All";
        public string SelectedSide
        {
            get => _selectedSide;
            set
            {
                if (SetProperty(ref _selectedSide, value))
                {
                    ApplyFilters();
                }
            }
        }

        /// <summary>
        /// These strings must match the switch arms in the date filters; an unknown string falls to
        /// the default arm and keeps every record.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> _availableDateRanges = new ObservableCollection<string>(
            new[] { "All Time", "Today", "Yesterday", "This Week", "This Month" });

        /// <summary>
        /// Defaults to "Today", so a fresh view shows only the current Eastern-time day.
        /// </summary>
        private string _selectedDateRange = "Today";
        public string SelectedDateRange
        {
            get => _selectedDateRange;
            set
            {
                if (SetProperty(ref _selectedDateRange, value))
                {
                    ApplyFilters();
                }
            }
        }

        /// <summary>
        /// Seeds the sentinel choices so the pickers have a valid selection before any data is
        /// loaded.
        /// </summary>
        public HistoryViewModel()
        {
            AvailableAccounts.Add("All Accounts");
            AvailablePlatforms.Add("All Platforms");
        }

        public async Task LoadDataAsync()
        {
            // IsLoading is reset in the finally block, so it clears even when reading or parsing
            // throws out of this method.
            IsLoading = true;
            try
            {
                // Emptied before reading, so a reload never keeps entries from an earlier load.
                _allTrades.Clear();
                string journalDir = SelriZoPaths.JournalDirectory;
                if (Directory.Exists(journalDir))
                {
                    var executionFiles = Directory.GetFiles(journalDir, "executions-*.jsonl");
                    int skippedLines = 0;

                    // Execution files have no per-file catch, so a read failure ends the whole
                    // load, while a single bad line only increments skippedLines.
                    foreach (var file in executionFiles)
                    {
                        // File reading runs on the thread pool so the caller's thread is free
                        // while each file is read.
                        string[] lines = await Task.Run(() => SharedFileReader.ReadAllLines(file));

                        foreach (var line in lines)
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;
                            try
                            {
                                var exec = JsonSerializer.Deserialize<TradeExecution>(line);
                                if (exec != null)
                                {
                                    // When SignalId is empty but OrderType carries the
                                    // "QTB_NT8_COPY|" prefix, the text after the prefix becomes
                                    // the SignalId. This runs before BuildCleanExecutionList, so
                                    // these executions are exempt from the duplicate-snapshot
                                    // check, which only considers entries without a SignalId.
                                    if (string.IsNullOrEmpty(exec.SignalId) && !string.IsNullOrEmpty(exec.OrderType) && exec.OrderType.StartsWith("QTB_NT8_COPY|", StringComparison.OrdinalIgnoreCase))
                                    {
                                        exec.SignalId = exec.OrderType.Substring("QTB_NT8_COPY|".Length);
                                    }
                                    _allTrades.Add(exec);
                                }
                            }
                            catch (Exception)
                            {
                                skippedLines++;
                            }
                        }
                    }
                }

                var allLatencies = new List<OrderLatencyRecord>();
                if (Directory.Exists(journalDir))
                {
                    var latencyFiles = Directory.GetFiles(journalDir, "latency-*.jsonl");
                    int skippedLatencyLines = 0;
                    foreach (var file in latencyFiles)
                    {
                        // Each latency file has its own try, so one unreadable file is logged and
                        // the remaining files still load.
                        try
                        {
                            var lines = await Task.Run(() => SharedFileReader.ReadAllLines(file));
                            foreach (var line in lines)
                            {
                                if (string.IsNullOrWhiteSpace(line)) continue;
                                try
                                {
                                    var rec = JsonSerializer.Deserialize<OrderLatencyRecord>(line);
                                    if (rec != null) allLatencies.Add(rec);
                                }
                                catch { skippedLatencyLines++; }
                            }
                        }
                        catch (Exception ex)
                        {
                            AppLog.Write($"History could not read latency file {file}: {ex.Message}");
                        }
                    }
                    if (skippedLatencyLines > 0)
                        AppLog.Write($"History skipped {skippedLatencyLines} invalid latency line(s).");
                }

                // Both lists are in place before UpdateFilterOptions, which draws account and
                // platform names from both.
                _allLatencies = allLatencies;
                // Replaces the raw list with the deduplicated, newest-first list.
                _allTrades = BuildCleanExecutionList(_allTrades);

                // UpdateFilterOptions may reset a selection through its setter, which already runs
                // ApplyFilters; the explicit ApplyFilters call then runs again on the same data.
                UpdateFilterOptions();
                ApplyFilters();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void UpdateFilterOptions()
        {
            // Accounts are merged from executions and latencies, blanks removed, deduplicated
            // ignoring case and sorted, so "acct1" and "ACCT1" appear once.
            var uniqueAccounts = _allTrades.Select(x => x.AccountID)
                .Concat(_allLatencies.Select(x => x.AccountID))
                .Where(x => !string.IsNullOrEmpty(x)).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(x => x).ToList();
            AvailableAccounts.Clear();
            AvailableAccounts.Add("All Accounts");
            foreach (var acc in uniqueAccounts) AvailableAccounts.Add(acc);
            // A selection that no longer exists in the new data reverts to the sentinel instead of
            // leaving the view filtered to nothing.
            if (!AvailableAccounts.Contains(SelectedAccount)) SelectedAccount = "All Accounts";

            var uniquePlatforms = _allTrades.Select(x => x.Platform)
                .Concat(_allLatencies.Select(x => x.Platform))
                .Where(x => !string.IsNullOrEmpty(x)).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(x => x).ToList();
            AvailablePlatforms.Clear();
            AvailablePlatforms.Add("All Platforms");
            foreach (var plat in uniquePlatforms) AvailablePlatforms.Add(plat);
            if (!AvailablePlatforms.Contains(SelectedPlatform)) SelectedPlatform = "All Platforms";
        }

        /// <summary>
        /// Filters executions by account, platform, side and date, and latencies by date only;
        /// account and platform for latencies are passed on to the timeline builder instead.
        /// </summary>
        private void ApplyFilters()
        {
            var filteredQuery = _allTrades.AsEnumerable();
            if (SelectedAccount != "All Accounts")
            {
                filteredQuery = filteredQuery.Where(x => string.Equals(x.AccountID, SelectedAccount, StringComparison.OrdinalIgnoreCase));
            }
            if (SelectedPlatform != "All Platforms")
            {
                filteredQuery = filteredQuery.Where(x => string.Equals(x.Platform, SelectedPlatform, StringComparison.OrdinalIgnoreCase));
            }
            if (SelectedSide != "All")
            {
                filteredQuery = filteredQuery.Where(x => string.Equals(x.Side, SelectedSide, StringComparison.OrdinalIgnoreCase));
            }

            if (SelectedDateRange != "All Time")
            {
                // Today's Eastern date is computed once per pass rather than once per record.
                DateTime todayNy = GetNyTime(DateTime.UtcNow.Ticks).Date;
                filteredQuery = filteredQuery.Where(x =>
                {
                    DateTime txDate = GetNyTime(x.TimestampUtcTicks).Date;
                    // "This Week" starts on Sunday because DayOfWeek counts Sunday as 0; on a
                    // Wednesday (3) it keeps dates from three days earlier onward.
                    return SelectedDateRange switch
                    {
                        "Today" => txDate == todayNy,
                        "Yesterday" => txDate == todayNy.AddDays(-1),
                        "This Week" => txDate >= todayNy.AddDays(-(int)todayNy.DayOfWeek),
                        "This Month" => txDate.Year == todayNy.Year && txDate.Month == todayNy.Month,
                        _ => true
                    };
                });
            }

            // Sorted by UTC ticks, newest first, before the collection is refilled.
            var filteredList = filteredQuery.OrderByDescending(x => x.TimestampUtcTicks).ToList();

            Trades.Clear();
            foreach (var item in filteredList) Trades.Add(item);

            var filteredLatencies = _allLatencies.AsEnumerable();
            if (SelectedDateRange != "All Time")
            {
                DateTime todayNy = GetNyTime(DateTime.UtcNow.Ticks).Date;
                filteredLatencies = filteredLatencies.Where(x =>
                {
                    DateTime txDate = GetNyTime(x.TimestampUtcTicks).Date;
                    return SelectedDateRange switch
                    {
                        "Today" => txDate == todayNy,
                        "Yesterday" => txDate == todayNy.AddDays(-1),
                        "This Week" => txDate >= todayNy.AddDays(-(int)todayNy.DayOfWeek),
                        "This Month" => txDate.Year == todayNy.Year && txDate.Month == todayNy.Month,
                        _ => true
                    };
                });
            }
            // The sentinel selections become null so the builder sees "no restriction" rather than
            // a literal name.
            BuildLatencyHierarchy(filteredLatencies.ToList(), SelectedAccount == "All Accounts" ? null : SelectedAccount, SelectedPlatform == "All Platforms" ? null : SelectedPlatform);
        }

        private void BuildLatencyHierarchy(List<OrderLatencyRecord> latencies, string? selectedAccount = null, string? selectedPlatform = null)
        {
            LatencyRecords = LatencyTimelineBuilder.Build(
                latencies,
                BuildLatencyExecutionScope(),
                selectedAccount,
                selectedPlatform,
                GetNyTime);
        }

        /// <summary>
        /// Executions passed to the latency builder are narrowed by side and date only; the account
        /// and platform filters go to Build as separate arguments.
        /// </summary>
        private List<TradeExecution> BuildLatencyExecutionScope()
        {
            var filtered = _allTrades.AsEnumerable();
            if (SelectedSide != "All")
            {
                filtered = filtered.Where(x => string.Equals(x.Side, SelectedSide, StringComparison.OrdinalIgnoreCase));
            }

            if (SelectedDateRange != "All Time")
            {
                DateTime todayNy = GetNyTime(DateTime.UtcNow.Ticks).Date;
                filtered = filtered.Where(x =>
                {
                    DateTime txDate = GetNyTime(x.TimestampUtcTicks).Date;
                    return SelectedDateRange switch
                    {
                        "Today" => txDate == todayNy,
                        "Yesterday" => txDate == todayNy.AddDays(-1),
                        "This Week" => txDate >= todayNy.AddDays(-(int)todayNy.DayOfWeek),
                        "This Month" => txDate.Year == todayNy.Year && txDate.Month == todayNy.Month,
                        _ => true
                    };
                });
            }

            return filtered.ToList();
        }

        /// <summary>
        /// A null or whitespace filter imposes no restriction; otherwise at least one record in the
        /// group must match it, ignoring case. The group is materialised once so both checks do not
        /// re-enumerate a lazy sequence.
        /// </summary>
        private static bool ShouldIncludeLatencyGroup(IEnumerable<OrderLatencyRecord> group, string? selectedAccount, string? selectedPlatform)
        {
            var records = group as IReadOnlyCollection<OrderLatencyRecord> ?? group.ToList();
            if (!string.IsNullOrWhiteSpace(selectedAccount)
                && !records.Any(x => string.Equals(x.AccountID, selectedAccount, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(selectedPlatform)
                && !records.Any(x => string.Equals(x.Platform, selectedPlatform, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when there is at least one execution, no record reached a filled
        /// state, every execution looks like a close, and the final state is cancelled or rejected.
        /// Any other combination keeps the executions.
        /// </summary>
        private static bool ShouldIgnoreExecutionsForOrder(IEnumerable<OrderLatencyRecord> records, string finalState, IReadOnlyCollection<TradeExecution> executions)
        {
            if (executions.Count == 0 || records.Any(x => IsFilledState(x.State)))
            {
                return false;
            }

            if (executions.Any(x => !IsCloseExecution(x)))
            {
                return false;
            }

            return IsCancelledOrRejected(finalState);
        }

        /// <summary>
        /// An execution counts as a close when it realised a non-zero profit or loss or its id ends
        /// with "_close", ignoring case.
        /// </summary>
        private static bool IsCloseExecution(TradeExecution execution)
        {
            return execution.RealizedPnl != 0
                || execution.ExecutionId.EndsWith("_close", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsCancelledOrRejected(string state)
        {
            // Both spellings of cancelled are accepted.
            return state.Equals("Cancelled", StringComparison.OrdinalIgnoreCase)
                || state.Equals("Canceled", StringComparison.OrdinalIgnoreCase)
                || state.Equals("Rejected", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsFilledState(string state)
        {
            return state.Equals("Filled", StringComparison.OrdinalIgnoreCase)
                || state.Equals("PartFilled", StringComparison.OrdinalIgnoreCase)
                || state.Equals("PartiallyFilled", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Picks the strongest state seen across the records, in the order Filled, PartFilled,
        /// Rejected, Cancelled, Working, Accepted; records with Working and Cancelled yield
        /// "Cancelled". The fallback is used only when none of these appear.
        /// </summary>
        private static string BestDisplayState(IReadOnlyCollection<OrderLatencyRecord> records, string fallback)
        {
            if (records.Any(x => x.State.Equals("Filled", StringComparison.OrdinalIgnoreCase))) return "Filled";
            if (records.Any(x => x.State.Equals("PartFilled", StringComparison.OrdinalIgnoreCase)
                                 || x.State.Equals("PartiallyFilled", StringComparison.OrdinalIgnoreCase))) return "PartFilled";
            if (records.Any(x => x.State.Equals("Rejected", StringComparison.OrdinalIgnoreCase))) return "Rejected";
            if (records.Any(x => x.State.Equals("Cancelled", StringComparison.OrdinalIgnoreCase)
                                 || x.State.Equals("Canceled", StringComparison.OrdinalIgnoreCase))) return "Cancelled";
            if (records.Any(x => x.State.Equals("Working", StringComparison.OrdinalIgnoreCase)
                                 || x.State.Equals("Opened", StringComparison.OrdinalIgnoreCase))) return "Working";
            if (records.Any(x => x.State.Equals("Accepted", StringComparison.OrdinalIgnoreCase))) return "Accepted";
            return fallback;
        }

        /// <summary>
        /// Executions are processed oldest first so the duplicate window measures forward in time,
        /// then returned newest first.
        /// </summary>
        private static List<TradeExecution> BuildCleanExecutionList(IEnumerable<TradeExecution> executions)
        {
            var filtered = new List<TradeExecution>();
            var lastEntryByKey = new Dictionary<string, TradeExecution>(StringComparer.OrdinalIgnoreCase);
            // Two minutes in ticks, which is 1,200,000,000 at 10,000,000 ticks per second.
            long duplicateWindowTicks = TimeSpan.FromMinutes(2).Ticks;

            foreach (var execution in executions.Where(IsUsableExecution).OrderBy(x => x.TimestampUtcTicks))
            {
                // A non-entry Quantower execution clears every remembered entry for the same
                // platform, account and instrument, so the first entry after an exit is always
                // kept even if it matches the earlier one.
                if (!IsEntryExecution(execution)
                    && string.Equals(execution.Platform, "Quantower", StringComparison.OrdinalIgnoreCase))
                {
                    var prefix = string.Join("|", execution.Platform, execution.AccountID, execution.Instrument) + "|";
                    foreach (var key in lastEntryByKey.Keys.Where(x => x.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList())
                    {
                        lastEntryByKey.Remove(key);
                    }
                }

                // Executions from other platforms, and entries with a SignalId, pass through this
                // check and are always kept.
                if (IsDuplicateQuantowerEntrySnapshot(execution, lastEntryByKey, duplicateWindowTicks))
                {
                    continue;
                }

                filtered.Add(execution);
            }

            return filtered.OrderByDescending(x => x.TimestampUtcTicks).ToList();
        }

        private static bool IsDuplicateQuantowerEntrySnapshot(
            TradeExecution execution,
            Dictionary<string, TradeExecution> lastByKey,
            long duplicateWindowTicks)
        {
            if (!IsEntryExecution(execution)
                || !string.Equals(execution.Platform, "Quantower", StringComparison.OrdinalIgnoreCase)
                || !string.IsNullOrWhiteSpace(execution.SignalId))
            {
                return false;
            }

            // The key covers platform, account, instrument, normalised side, quantity and price;
            // the "0.########" format keeps up to eight decimals and drops trailing zeros, so 1.50
            // and 1.5 give the same key.
            var key = string.Join(
                "|",
                execution.Platform,
                execution.AccountID,
                execution.Instrument,
                NormalizeEntrySide(execution.Side),
                execution.Quantity.ToString("0.########"),
                execution.Price.ToString("0.########"));

            // The stored entry is replaced even when the new one is dropped, so a run of snapshots
            // 90 seconds apart is all dropped after the first, since each is compared with the one
            // before it rather than the original.
            if (lastByKey.TryGetValue(key, out var last) &&
                execution.TimestampUtcTicks - last.TimestampUtcTicks <= duplicateWindowTicks)
            {
                lastByKey[key] = execution;
                return true;
            }

            lastByKey[key] = execution;
            return false;
        }

        private static bool IsEntryExecution(TradeExecution execution)
        {
            if (execution == null) return false;

            // An entry is recognised either by an id ending in "_entry" or by OrderType "Entry",
            // both ignoring case; a null id is treated as empty.
            return (execution.ExecutionId ?? string.Empty).EndsWith("_entry", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(execution.OrderType, "Entry", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsUsableExecution(TradeExecution execution)
        {
            // Records without a positive timestamp are discarded before deduplication and never
            // reach the view.
            return execution != null && execution.TimestampUtcTicks > 0;
        }

        /// <summary>
        /// Maps Long to Buy and Short to Sell so the two spellings share one duplicate key; any
        /// other value passes through unchanged, and null becomes empty.
        /// </summary>
        private static string NormalizeEntrySide(string side)
        {
            if (string.Equals(side, "Buy", StringComparison.OrdinalIgnoreCase)
                || string.Equals(side, "Long", StringComparison.OrdinalIgnoreCase))
            {
                return "Buy";
            }

            if (string.Equals(side, "Sell", StringComparison.OrdinalIgnoreCase)
                || string.Equals(side, "Short", StringComparison.OrdinalIgnoreCase))
            {
                return "Sell";
            }

            return side ?? string.Empty;
        }
    }
}
