/*
 * Computes the journal's performance statistics from a list of trade executions and stores them in
 * the view model's display properties. Only executions that pass IsCloseExecution count as trades,
 * and each trade's result is its net P&L, RealizedPnl minus Commission. The leader account names
 * come from the NT8 and Quantower configs, falling back to defaults; they pick the leader subset
 * and are handed on to CalculateSlippage along with the full, unfiltered list. Figures are
 * pre-formatted into strings, and the account and symbol breakdown collections are cleared and
 * refilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using IxlaNia.Converters;
using SelriZo.App.Services;
using SelriZo.Shared;

namespace IxlaNia.ViewModels
{
    public partial class JournalViewModel : ObservableObject
    {
        private void CalculateStats(List<TradeExecution> allExecutions)
        {
            var closedTrades = allExecutions.Where(IsCloseExecution).ToList();

            TotalTrades = closedTrades.Count;
            TotalPnl = closedTrades.Sum(x => x.RealizedPnl - x.Commission);

            // A trade with net P&L of exactly zero is not a win, so the line below counts it as a
            // loss.
            int wins = closedTrades.Count(x => (x.RealizedPnl - x.Commission) > 0);
            int losses = TotalTrades - wins;

            // Percentage of all closed trades, e.g. 3 wins of 4 trades gives 75.0 and "75.0% (3W /
            // 1L)"; with no trades it stays 0 instead of dividing by zero.
            WinRate = TotalTrades > 0 ? ((double)wins / TotalTrades) * 100 : 0;
            WinRateFormatted = $"{WinRate:0.0}% ({wins}W / {losses}L)";

            var leaderNt8 = "Sim101";
            var leaderQt = "Leader";
            // Any exception while loading either config is swallowed. A leader name already read
            // from the NT8 config is kept even if the Quantower load then fails, and the other
            // name keeps its default.
            try
            {
                var nt8 = _configService.LoadNt8Config();
                if (!string.IsNullOrEmpty(nt8.LeaderAccount)) leaderNt8 = nt8.LeaderAccount;

                var qt = _configService.LoadQuantowerConfig();
                if (!string.IsNullOrEmpty(qt.LeaderAccount)) leaderQt = qt.LeaderAccount;
            }
            catch { }

            // The leader subset is taken from the closed trades only, with the currently selected
            // account passed to the matching rule as well.
            var leaderTrades = closedTrades.Where(x => IsLeaderExecutionInJournal(x, leaderNt8, leaderQt, SelectedAccount)).ToList();
            LeaderTotalTrades = leaderTrades.Count;
            LeaderTotalPnl = leaderTrades.Sum(x => x.RealizedPnl - x.Commission);
            
            int leaderWins = leaderTrades.Count(x => (x.RealizedPnl - x.Commission) > 0);
            int leaderLosses = LeaderTotalTrades - leaderWins;
            LeaderWinRate = LeaderTotalTrades > 0 ? ((double)leaderWins / LeaderTotalTrades) * 100 : 0;
            LeaderWinRateFormatted = $"{LeaderWinRate:0.0}% ({leaderWins}W / {leaderLosses}L)";

            double grossProfit = closedTrades.Where(x => (x.RealizedPnl - x.Commission) > 0).Sum(x => x.RealizedPnl - x.Commission);
            double grossLoss = Math.Abs(closedTrades.Where(x => (x.RealizedPnl - x.Commission) < 0).Sum(x => x.RealizedPnl - x.Commission));
            // Gross profit over gross loss, e.g. 300 won and 150 lost gives "2.00". With no losing
            // trades the result is "Infinite" if anything was won, otherwise "0.00".
            ProfitFactor = grossLoss > 0 ? (grossProfit / grossLoss).ToString("0.00") : (grossProfit > 0 ? "Infinite" : "0.00");

            // 1. Commission
            double leaderCommission = leaderTrades.Sum(x => x.Commission);
            double allCommission = closedTrades.Sum(x => x.Commission);
            // The leader figure comes first, then the figure for all closed trades.
            TotalCommission = Formatters.FormatCurrency(leaderCommission) + " | " + Formatters.FormatCurrency(allCommission);

            // 2. Largest Trade
            double maxProfit = closedTrades.Any() ? closedTrades.Max(x => x.RealizedPnl - x.Commission) : 0;
            // Best and worst single-trade net results, both 0 when there are no trades.
            double maxLoss = closedTrades.Any() ? closedTrades.Min(x => x.RealizedPnl - x.Commission) : 0;
            LargestTrade = Formatters.FormatCurrency(maxProfit) + " | " + Formatters.FormatCurrency(maxLoss);

            // 3. Long / Short Stats
            var longTrades = closedTrades.Where(x => GetTradeDirection(x).Equals("Long", StringComparison.OrdinalIgnoreCase)).ToList();
            double longPnl = longTrades.Sum(x => x.RealizedPnl - x.Commission);
            int longWins = longTrades.Count(x => (x.RealizedPnl - x.Commission) > 0);
            int longLosses = longTrades.Count - longWins;
            double longWinRate = longTrades.Count > 0 ? ((double)longWins / longTrades.Count) * 100 : 0;
            LongStats = $"{Formatters.FormatCurrency(longPnl)} | {longWinRate:0.0}% ({longWins}W / {longLosses}L)";

            var shortTrades = closedTrades.Where(x => GetTradeDirection(x).Equals("Short", StringComparison.OrdinalIgnoreCase)).ToList();
            double shortPnl = shortTrades.Sum(x => x.RealizedPnl - x.Commission);
            int shortWins = shortTrades.Count(x => (x.RealizedPnl - x.Commission) > 0);
            int shortLosses = shortTrades.Count - shortWins;
            double shortWinRate = shortTrades.Count > 0 ? ((double)shortWins / shortTrades.Count) * 100 : 0;
            ShortStats = $"{Formatters.FormatCurrency(shortPnl)} | {shortWinRate:0.0}% ({shortWins}W / {shortLosses}L)";

            // 4. Mathematical System Quality & Expectancy
            double totalNetPnl = closedTrades.Sum(x => x.RealizedPnl - x.Commission);
            double avgNetPnl = TotalTrades > 0 ? totalNetPnl / TotalTrades : 0;
            ExpectancyFormatted = Formatters.FormatCurrency(avgNetPnl);

            // Sample standard deviation with N-1 in the divisor, so it needs at least two trades.
            // SQN is mean net P&L over stdDev times sqrt(N): nets of 100, -50 and 100 give a mean
            // of 50, a stdDev of about 86.6 and an SQN of about 1.00, which is rated
            // "Sub-average".
            double sumSquaredDiff = closedTrades.Sum(x => Math.Pow((x.RealizedPnl - x.Commission) - avgNetPnl, 2));
            double stdDev = TotalTrades > 1 ? Math.Sqrt(sumSquaredDiff / (TotalTrades - 1)) : 0;
            double sqnValue = stdDev > 0 ? (avgNetPnl / stdDev) * Math.Sqrt(TotalTrades) : 0;

            string sqnQuality;
            if (sqnValue >= 3.0) sqnQuality = "Superb";
            else if (sqnValue >= 2.5) sqnQuality = "Excellent";
            else if (sqnValue >= 2.0) sqnQuality = "Good";
            else if (sqnValue >= 1.6) sqnQuality = "Average";
            else sqnQuality = "Sub-average";

            SqnFormatted = TotalTrades > 0 ? $"{sqnValue:0.00} ({sqnQuality})" : "-";

            // 5. Average Holding Time Ratio (Winners vs Losers)
            var winningDurations = new List<double>();
            var losingDurations = new List<double>();

            foreach (var trade in closedTrades)
            {
                // Trades without an entry timestamp, or with a non-positive duration, are left out
                // of both averages.
                if (trade.EntryTimestampUtcTicks > 0)
                {
                    var durationMinutes = TimeSpan.FromTicks(trade.TimestampUtcTicks - trade.EntryTimestampUtcTicks).TotalMinutes;
                    if (durationMinutes > 0)
                    {
                        // NT8 durations within an hour of 6 hours carry a timezone offset; take 360 minutes off.
                        if (trade.Platform == "NT8" && durationMinutes > 300 && durationMinutes < 420)
                        {
                            // A 370-minute trade becomes 10 minutes. A 330-minute trade would go
                            // negative, so it is clamped to 0.1 minutes.
                            durationMinutes = Math.Max(0.1, durationMinutes - 360);
                        }

                        // As with the win rate, break-even trades are averaged with the losers.
                        if ((trade.RealizedPnl - trade.Commission) > 0)
                            winningDurations.Add(durationMinutes);
                        else
                            losingDurations.Add(durationMinutes);
                    }
                }
            }

            double avgWinMinutes = winningDurations.Any() ? winningDurations.Average() : 0;
            double avgLossMinutes = losingDurations.Any() ? losingDurations.Average() : 0;
            // Average winner duration divided by average loser duration. It is 0, and is shown as
            // "-", when there is no loser duration.
            double holdingRatio = avgLossMinutes > 0 ? (avgWinMinutes / avgLossMinutes) : 0;

            // Turns minutes into readable text: 90.5 becomes "1h 30m", 1.5 becomes "1m 30s" and
            // 0.1 becomes "6s". Values of zero or less are shown as "-".
            string FormatDuration(double minutes)
            {
                if (minutes <= 0) return "-";
                var ts = TimeSpan.FromMinutes(minutes);
                if (ts.TotalHours >= 1)
                    return $"{(int)ts.TotalHours}h {ts.Minutes}m";
                if (ts.TotalMinutes >= 1)
                    return $"{(int)ts.TotalMinutes}m {ts.Seconds}s";
                return $"{ts.Seconds}s";
            }

            string holdingRatioStr = holdingRatio > 0 ? holdingRatio.ToString("0.00") : "-";
            HoldingTimeRatioFormatted = TotalTrades > 0 ? $"{FormatDuration(avgWinMinutes)} | {FormatDuration(avgLossMinutes)} (Ratio: {holdingRatioStr})" : "-";

            // 6. Winning / Losing Streaks
            int maxWinStreak = 0, maxLossStreak = 0;
            int currentWinStreak = 0, currentLossStreak = 0;

            // Streaks are counted in close-time order. A break-even trade takes neither branch
            // below, so it neither extends nor resets the current streak.
            foreach (var trade in closedTrades.OrderBy(t => t.TimestampUtcTicks))
            {
                double tradePnl = trade.RealizedPnl - trade.Commission;
                if (tradePnl > 0)
                {
                    currentWinStreak++;
                    currentLossStreak = 0;
                    if (currentWinStreak > maxWinStreak) maxWinStreak = currentWinStreak;
                }
                else if (tradePnl < 0)
                {
                    currentLossStreak++;
                    currentWinStreak = 0;
                    if (currentLossStreak > maxLossStreak) maxLossStreak = currentLossStreak;
                }
            }

            StreakFormatted = TotalTrades > 0 ? $"{maxWinStreak} Wins | {maxLossStreak} Losses" : "-";

            // --- Breakdowns ---
            var accountGroups = closedTrades.GroupBy(x => x.AccountID)
                .Select(g => new AccountSummary
                {
                    AccountName = g.Key,
                    TotalTrades = g.Count(),
                    ContractsTraded = g.Sum(x => x.Quantity),
                    GrossPnL = g.Sum(x => x.RealizedPnl),
                    Commission = g.Sum(x => x.Commission),
                    NetPnL = g.Sum(x => x.RealizedPnl - x.Commission)
                })
                .OrderByDescending(x => x.NetPnL)
                .ToList();

            // Existing rows are removed before the newly grouped rows are added. Account rows, and
            // symbol rows below, are sorted from highest to lowest net P&L.
            AccountBreakdown.Clear();
            foreach (var acc in accountGroups) AccountBreakdown.Add(acc);

            var symbolGroups = closedTrades.GroupBy(x => x.Instrument)
                .Select(g => new SymbolSummary
                {
                    Symbol = g.Key,
                    TotalTrades = g.Count(),
                    ContractsTraded = g.Sum(x => x.Quantity),
                    GrossPnL = g.Sum(x => x.RealizedPnl),
                    Commission = g.Sum(x => x.Commission),
                    NetPnL = g.Sum(x => x.RealizedPnl - x.Commission)
                })
                .OrderByDescending(x => x.NetPnL)
                .ToList();

            SymbolBreakdown.Clear();
            foreach (var sym in symbolGroups) SymbolBreakdown.Add(sym);

            // Slippage works from all executions, not just the closes, and uses the leader names
            // resolved above.
            CalculateSlippage(allExecutions, leaderNt8, leaderQt);
        }
    }
}
