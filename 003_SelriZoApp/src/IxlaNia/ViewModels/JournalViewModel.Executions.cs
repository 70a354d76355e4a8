/*
 * Helpers that clean, classify and scope trade executions and order latency records for the
 * journal view. BuildCleanExecutionList takes freshly loaded executions, drops unusable ones and
 * collapses repeated entry snapshots from one platform using a dictionary shared across the pass
 * with IsDuplicateQuantowerEntrySnapshot. Small predicates (IsEntryExecution, IsCloseExecution,
 * IsFilledState, IsCancelledOrRejected) classify executions and states by case-insensitive string
 * matching, and other helpers build on them to pick a display state, infer trade direction or
 * decide whether an order's executions or a latency group should be shown.
 * BuildLatencyExecutionScope narrows the full trade list by side and date range only, for use when
 * latency rows are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelriZo.Shared;

namespace IxlaNia.ViewModels
{
    public partial class JournalViewModel : ObservableObject
    {
        /// <summary>
        /// Account and platform are not applied here, only side and date range, so the latency
        /// builder sees every account's executions within that scope.
        /// </summary>
        private List<TradeExecution> BuildLatencyExecutionScope()
        {
            IEnumerable<TradeExecution> query = _allTrades.AsEnumerable();

            if (SelectedSide != "All")
            {
                query = query.Where(x => string.Equals(x.Side, SelectedSide, StringComparison.OrdinalIgnoreCase));
            }

            if (SelectedDateRange != "All Time")
            {
                // Today is taken once, outside the per-row predicate, so every row is compared
                // against the same date.
                DateTime todayNy = GetNyTime(DateTime.UtcNow.Ticks).Date;

                query = query.Where(x =>
                {
                    DateTime tradeDateNy = GetNyTime(x.TimestampUtcTicks).Date;

                    // "This Week" starts on the Sunday of the current week: on a Wednesday
                    // (DayOfWeek 3) the cutoff is today minus 3 days. Unknown range strings keep
                    // every row.
                    return SelectedDateRange switch
                    {
                        "Today" => tradeDateNy == todayNy,
                        "Yesterday" => tradeDateNy == todayNy.AddDays(-1),
                        "This Week" => tradeDateNy >= todayNy.AddDays(-(int)todayNy.DayOfWeek),
                        "This Month" => tradeDateNy.Year == todayNy.Year && tradeDateNy.Month == todayNy.Month,
                        _ => true
                    };
                });
            }

            return query.ToList();
        }

        private static bool ShouldIncludeLatencyGroup(IEnumerable<OrderLatencyRecord> group, string selectedAccount, string selectedPlatform)
        {
            // Materialises the group only when it is not already a collection, so the two Any
            // checks below do not enumerate a lazy sequence twice.
            IReadOnlyCollection<OrderLatencyRecord> scopedRecords = group as IReadOnlyCollection<OrderLatencyRecord> ?? group.ToList();

            // A null or blank filter passes everything. The account and platform checks are
            // independent, so one record may match the account and a different record in the same
            // group may match the platform.
            if (!string.IsNullOrWhiteSpace(selectedAccount) && !scopedRecords.Any(x => string.Equals(x.AccountID, selectedAccount, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(selectedPlatform) && !scopedRecords.Any(x => string.Equals(x.Platform, selectedPlatform, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when there are executions, none of the order's records reached a
        /// filled state, every execution is a close, and the final state is cancelled or rejected.
        /// </summary>
        private static bool ShouldIgnoreExecutionsForOrder(
            IEnumerable<OrderLatencyRecord> records,
            string finalState,
            IReadOnlyCollection<TradeExecution> executions)
        {
            if (executions.Count == 0)
            {
                return false;
            }

            bool hasFilledLifecycle = records.Any(x => IsFilledState(x.State));
            if (hasFilledLifecycle)
            {
                return false;
            }

            bool hasNonCloseExecutions = executions.Any(x => !IsCloseExecution(x));
            if (hasNonCloseExecutions)
            {
                return false;
            }

            return IsCancelledOrRejected(finalState);
        }

        private static bool IsCloseExecution(TradeExecution execution)
        {
            if (execution == null)
            {
                return false;
            }

            string executionId = execution.ExecutionId ?? string.Empty;
            string orderType = execution.OrderType ?? string.Empty;

            // Any non-zero realized PnL (beyond a 1e-7 tolerance for floating-point noise) marks
            // the execution as a close, even when neither the id suffix nor the order type says
            // so.
            return executionId.EndsWith("_close", StringComparison.OrdinalIgnoreCase)
                   || orderType.Equals("Close", StringComparison.OrdinalIgnoreCase)
                   || orderType.Equals("Exit", StringComparison.OrdinalIgnoreCase)
                   || Math.Abs(execution.RealizedPnl) > 0.0000001;
        }

        private static bool IsCancelledOrRejected(string state)
        {
            // Both spellings of cancelled are accepted. The state string is dereferenced directly,
            // so callers pass a non-null value.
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
        /// States are checked in fixed precedence across all records, so one Filled record wins
        /// over any number of Rejected or Working ones; the fallback is returned only when no
        /// record matches a known state.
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
        /// Returns the executions newest first, after removing rows without a positive timestamp
        /// and collapsing repeated entry snapshots from one platform.
        /// </summary>
        private static List<TradeExecution> BuildCleanExecutionList(IEnumerable<TradeExecution> executions)
        {
            List<TradeExecution> clean = new();
            // Remembers the latest entry seen per composite key during this single pass; it is not
            // kept between calls.
            Dictionary<string, TradeExecution> lastQuantowerEntryByKey = new(StringComparer.OrdinalIgnoreCase);
            // Two minutes, that is 1,200,000,000 ticks, is the window within which an identical
            // entry counts as a repeat.
            long duplicateWindowTicks = TimeSpan.FromMinutes(2).Ticks;

            // Processing in ascending time order is required so that the window comparison always
            // measures forward from the earlier snapshot.
            foreach (TradeExecution execution in executions.Where(IsUsableExecution).OrderBy(x => x.TimestampUtcTicks))
            {
                // A non-entry execution on that platform ends the current position for its
                // platform, account and instrument, so all remembered entries with that prefix are
                // dropped and a later identical entry is kept as a new one.
                if (!IsEntryExecution(execution) && string.Equals(execution.Platform, "Quantower", StringComparison.OrdinalIgnoreCase))
                {
                    string lifecyclePrefix = string.Join("|", execution.Platform, execution.AccountID, execution.Instrument) + "|";
                    foreach (string key in lastQuantowerEntryByKey.Keys.Where(x => x.StartsWith(lifecyclePrefix, StringComparison.OrdinalIgnoreCase)).ToList())
                    {
                        lastQuantowerEntryByKey.Remove(key);
                    }
                }

                if (!IsDuplicateQuantowerEntrySnapshot(execution, lastQuantowerEntryByKey, duplicateWindowTicks))
                {
                    clean.Add(execution);
                }
            }

            // Output order is newest first, independent of the ascending order used for duplicate
            // detection.
            return clean.OrderByDescending(x => x.TimestampUtcTicks).ToList();
        }

        private static bool IsDuplicateQuantowerEntrySnapshot(
            TradeExecution execution,
            Dictionary<string, TradeExecution> lastByKey,
            long duplicateWindowTicks)
        {
            // Only entry executions from that one platform with no SignalId are candidates;
            // anything carrying a SignalId is always kept.
            if (!IsEntryExecution(execution)
                || !string.Equals(execution.Platform, "Quantower", StringComparison.OrdinalIgnoreCase)
                || !string.IsNullOrWhiteSpace(execution.SignalId))
            {
                return false;
            }

            // Quantity and price use up to eight decimals with no trailing zeros, so 1.50 and 1.5
            // produce the same key; side is normalised so Long and Buy match.
            string key = string.Join("|",
                execution.Platform,
                execution.AccountID,
                execution.Instrument,
                NormalizeEntrySide(execution.Side),
                execution.Quantity.ToString("0.########"),
                execution.Price.ToString("0.########"));

            // Entries at 10:00:00 and 10:01:30 with the same key give a gap of 1.5 minutes, so the
            // second is dropped. Because the stored timestamp then advances, a third at 10:03:00
            // is also dropped, since it is only 1.5 minutes after the second.
            if (lastByKey.TryGetValue(key, out TradeExecution previous)
                && execution.TimestampUtcTicks - previous.TimestampUtcTicks <= duplicateWindowTicks)
            {
                lastByKey[key] = execution; // update to latest timestamp for next check in this pass
                return true;
            }
            lastByKey[key] = execution;
            return false;
        }

        private static bool IsEntryExecution(TradeExecution execution)
        {
            if (execution == null)
            {
                return false;
            }

            string executionId = execution.ExecutionId ?? string.Empty;
            string orderType = execution.OrderType ?? string.Empty;

            return executionId.EndsWith("_entry", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(orderType, "Entry", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsUsableExecution(TradeExecution execution)
        {
            return execution != null && execution.TimestampUtcTicks > 0;
        }

        private static string NormalizeEntrySide(string side)
        {
            // Long/Buy and Short/Sell are folded into Buy and Sell; any other value is returned
            // unchanged and null becomes empty.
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

        /// <summary>
        /// For an entry, Buy means Long; for any other execution the side is inverted, so a closing
        /// Buy ends a Short. Unrecognised sides give Unknown.
        /// </summary>
        private static string GetTradeDirection(TradeExecution execution)
        {
            string normalizedSide = NormalizeEntrySide(execution.Side);
            if (IsEntryExecution(execution))
            {
                return normalizedSide switch
                {
                    var s when s.Equals("Buy", StringComparison.OrdinalIgnoreCase) => "Long",
                    var s when s.Equals("Sell", StringComparison.OrdinalIgnoreCase) => "Short",
                    _ => "Unknown"
                };
            }

            return normalizedSide switch
            {
                var s when s.Equals("Buy", StringComparison.OrdinalIgnoreCase) => "Short",
                var s when s.Equals("Sell", StringComparison.OrdinalIgnoreCase) => "Long",
                _ => "Unknown"
            };
        }

        private static bool IsLeaderExecutionInJournal(TradeExecution x, string leaderNt8, string leaderQt, string selectedAccount)
        {
            // With a specific account selected, only that account matches and the two leader ids
            // are ignored; with "All Accounts" the execution must belong to one of the two leader
            // ids.
            if (selectedAccount != "All Accounts")
            {
                return string.Equals(x.AccountID, selectedAccount, StringComparison.OrdinalIgnoreCase);
            }

            return string.Equals(x.AccountID, leaderNt8, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(x.AccountID, leaderQt, StringComparison.OrdinalIgnoreCase);
        }
    }
}
