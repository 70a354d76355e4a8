/*
 * Matches follower entry fills to the leader entry fills they copied and turns each match into a
 * slippage record with price difference, quantity ratio and latency. CalculateSlippage splits
 * entry executions into leader and follower sets and groups each set into time clusters. It pairs
 * each follower cluster with a leader cluster by signal ID, falling back to the nearest same-side,
 * same-price-family cluster in time. It then fills SlippageRecords newest first and sets the two
 * formatted summary properties from medians. The remaining helpers build LiveCharts paints and
 * axes using the ChartText and ChartGrid colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SelriZo.Shared;
using SelriZo.App.Models;
using SelriZo.App.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;

namespace IxlaNia.ViewModels;

public partial class JournalViewModel : ObservableObject
{
    /// <summary>
    /// Calculates slippage and entry latency for executions in the current journal view.
    /// </summary>
    private void CalculateSlippage(List<TradeExecution> executions, string leaderNt8, string leaderQt)
    {
        // Always clear first -- we want zero results when there's no data.
        SlippageRecords.Clear();

        // With no executions, both summaries are reset to "-" and the method stops after the
        // clear.
        if (!executions.Any())
        {
            AverageSlippageFormatted = "-";
            AverageLatencyFormatted = "-";
            return;
        }

        // Only entry fills are considered, and the leader test depends on SelectedAccount, so the
        // leader and follower sets change when the selected account changes.
        var entryExecs = executions.Where(IsEntryExecution).ToList();
        var leaderExecs = entryExecs
            .Where(x => IsLeaderExecutionInJournal(x, leaderNt8, leaderQt, SelectedAccount))
            .ToList();
        var followerExecs = entryExecs
            .Where(x => !IsLeaderExecutionInJournal(x, leaderNt8, leaderQt, SelectedAccount))
            .ToList();
        var followerConfig = _configService.LoadNt8Config();
        var quantowerFollowerConfig = _configService.LoadQuantowerConfig();
        // Keys are case-insensitive and NT8 followers are read first, so an account listed in both
        // configs keeps its NT8 multiplier; a zero or negative multiplier is treated as 1.
        var multipliers = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        foreach (var follower in followerConfig.Followers)
        {
            if (!string.IsNullOrWhiteSpace(follower.AccountID) && !multipliers.ContainsKey(follower.AccountID))
                multipliers[follower.AccountID] = follower.Multiplier <= 0 ? 1 : follower.Multiplier;
        }
        foreach (var follower in quantowerFollowerConfig.Followers)
        {
            if (!string.IsNullOrWhiteSpace(follower.AccountID) && !multipliers.ContainsKey(follower.AccountID))
                multipliers[follower.AccountID] = follower.Multiplier <= 0 ? 1 : follower.Multiplier;
        }
        var slippageMatchedRecords = new List<SlippageRecord>();
        // The 45 s limit is the largest gap between consecutive fills in one cluster; the 90 s
        // limit is the largest leader-to-follower distance accepted by the time-based fallback.
        const long signalLinkWindowTicks = TimeSpan.TicksPerSecond * 45;
        const long fallbackWindowTicks = TimeSpan.TicksPerSecond * 90;

        // Group multi-fill orders into one logical execution cluster so a 3-lot opening order
        // arriving as three followers heartbeats does not look like weird slippage.
        var leaderClusters = BuildExecutionClusters(leaderExecs, includeAccountInKey: false, maxGapTicks: signalLinkWindowTicks);
        // Leader clusters ignore the account, so same-key fills from different leader accounts
        // merge, while follower clusters are per account so each follower account yields its own
        // record.
        var followerClusters = BuildExecutionClusters(followerExecs, includeAccountInKey: true, maxGapTicks: signalLinkWindowTicks);

        foreach (var cluster in followerClusters)
        {
            // Clusters are sorted by time, so the first fill is the earliest, and its timestamp,
            // side and signal stand for the whole cluster.
            var f = cluster.First();
            long fTimeTicks = f.TimestampUtcTicks;
            string fSide = NormalizeEntrySide(f.Side);
            string fSignalId = f.SignalId;

            // SignalId may be pipe-separated (e.g. "LongName|ShortName"), so besides an
            // exact match each side is split on '|' and its segments are compared.
            List<TradeExecution> leaderCluster = null;
            if (!string.IsNullOrEmpty(fSignalId))
            {
                // This takes the first matching leader cluster in list order, not the nearest in
                // time; e.g. follower "A|B" matches leader "B", but "A|B" does not match "B|C".
                leaderCluster = leaderClusters.FirstOrDefault(l =>
                {
                    var sigId = l.First().SignalId;
                    if (string.IsNullOrEmpty(sigId)) return false;
                    // Exact match first (fast path)
                    if (string.Equals(sigId, fSignalId, StringComparison.OrdinalIgnoreCase)) return true;
                    // Split on pipe and compare each segment (handles "LongName|ShortName")
                    var fSegments = fSignalId.Split('|');
                    if (fSegments.Contains(sigId, StringComparer.OrdinalIgnoreCase)) return true;
                    var lSegments = sigId.Split('|');
                    if (lSegments.Contains(fSignalId, StringComparer.OrdinalIgnoreCase)) return true;
                    return false;
                });
            }

            // Reached when the follower has no signal ID or no leader cluster shares it.
            if (leaderCluster == null)
                leaderCluster = FindBestLeaderCluster(
                    leaderClusters,
                    f,
                    fSide,
                    fallbackWindowTicks);

            if (leaderCluster == null)
                continue;

            // A zero total would divide by zero in the weighted price below, so such clusters
            // produce no record.
            double followerQty = cluster.Sum(x => x.Quantity);
            if (followerQty == 0)
                continue;

            // Quantity-weighted average price, e.g. 2 @ 100 and 1 @ 103 gives 303 / 3 = 101.
            double followerPrice = cluster.Sum(x => x.Price * x.Quantity) / followerQty;
            double leaderQty = leaderCluster.Sum(x => x.Quantity);
            if (leaderQty == 0)
                continue;

            double leaderPrice = leaderCluster.Sum(x => x.Price * x.Quantity) / leaderQty;

            string leaderRoot = GetBaseInstrument(leaderCluster.First().Instrument);
            string followerRoot = GetBaseInstrument(f.Instrument);
            // Only instruments in one price family (e.g. MNQ against NQ) get slippage and latency;
            // other pairs still produce a record with both left null.
            bool canCompareSlippage = SamePriceFamily(leaderCluster.First().Instrument, f.Instrument);
            // Positive means the follower did better than the leader: a leader buy at 100 and a
            // follower buy at 100.25 gives -0.25.
            double? slippagePoints = canCompareSlippage
                ? (fSide.Equals("Buy", StringComparison.OrdinalIgnoreCase) || fSide.Equals("Long", StringComparison.OrdinalIgnoreCase)
                    ? leaderPrice - followerPrice
                    : followerPrice - leaderPrice)
                : null;
            double symbolQty = SymbolQuantityScale(leaderRoot, followerRoot);
            double multiplier = multipliers.TryGetValue(f.AccountID, out var mult) ? mult : 1;
            // This is the expected follower size, floored and at least 1, e.g. 2 NQ × multiplier
            // 1.5 × 10 for an MNQ follower = 30, so a 30-lot follower shows a QtyRatio of 100.
            double leaderScaledQty = Math.Max(1, Math.Floor(leaderQty * multiplier * symbolQty));
            double qtyRatio = leaderScaledQty == 0 ? 0 : (followerQty / leaderScaledQty) * 100.0;
            // Latency runs from the leader's first fill to the follower's first fill; zero or
            // negative values become null and are left out of the median.
            double? latencyMs = canCompareSlippage ? (fTimeTicks - leaderCluster.First().TimestampUtcTicks) / (double)TimeSpan.TicksPerMillisecond : null;
            if (latencyMs.HasValue && latencyMs.Value <= 0)
                latencyMs = null;

            slippageMatchedRecords.Add(new SlippageRecord
            {
                Time = GetNyTime(fTimeTicks).ToString("MM/dd HH:mm:ss"),
                SortTicks = fTimeTicks,
                LeaderPlatform = leaderCluster.First().Platform,
                LeaderAccount = leaderCluster.First().AccountID,
                FollowerPlatform = f.Platform,
                FollowerAccount = f.AccountID,
                LeaderInstrument = leaderCluster.First().Instrument,
                FollowerInstrument = f.Instrument,
                OrderType = leaderCluster.First().OrderType,
                Side = fSide,
                Quantity = followerQty,
                LeaderPrice = leaderPrice,
                FollowerPrice = followerPrice,
                SlippagePoints = slippagePoints,
                QtyRatio = qtyRatio,
                LatencyMs = latencyMs
            });
        }

        // Records are shown newest first.
        foreach (var record in slippageMatchedRecords.OrderByDescending(x => x.SortTicks))
        {
            SlippageRecords.Add(record);
        }

        // Calculate Averages
        if (slippageMatchedRecords.Any())
        {
            // The summary is a median, despite the property name; the format gives "+0.25",
            // "-0.50", or "0" for exactly zero.
            var slippageValues = slippageMatchedRecords.Where(x => x.SlippagePoints.HasValue).Select(x => x.SlippagePoints.Value).ToList();
            if (slippageValues.Any())
            {
                var avgSlippage = CalculateMedian(slippageValues);
                AverageSlippageFormatted = avgSlippage.ToString("+0.00;-0.00;0");
            }
            else
            {
                AverageSlippageFormatted = "-";
            }

            var latencyValues = slippageMatchedRecords.Where(x => x.LatencyMs.HasValue).Select(x => x.LatencyMs.Value).ToList();
            if (latencyValues.Any())
            {
                var medLatency = CalculateMedian(latencyValues);
                // A median under 1 ms shows as "<1 ms"; otherwise it is rounded to whole
                // milliseconds.
                AverageLatencyFormatted = medLatency < 1 ? "<1 ms" : medLatency.ToString("0") + " ms";
            }
            else
            {
                AverageLatencyFormatted = "-";
            }
        }
        else
        {
            AverageSlippageFormatted = "-";
            AverageLatencyFormatted = "-";
        }
    }
    /// <summary>
    /// Returns the upper-case root: for "NQ 03-25" it is the first space-separated token "NQ";
    /// otherwise the regex strips an optional slash and a month code with digits, so "MNQZ4" gives
    /// "MNQ" and "/ESH25" gives "ES", and input that does not match is returned as is.
    /// </summary>
    private static string GetBaseInstrument(string instrument)
    {
        if (string.IsNullOrWhiteSpace(instrument))
            return string.Empty;

        var trimmed = instrument.Trim().ToUpperInvariant();
        if (trimmed.Contains(" "))
            return trimmed.Split(' ')[0];

        var match = Regex.Match(trimmed, @"^(?:/)?([A-Z0-9]+?)[FGHJKMNQUVXZ]\d{1,4}");
        return match.Success ? match.Groups[1].Value : trimmed;
    }

    private static List<List<TradeExecution>> BuildExecutionClusters(List<TradeExecution> executions, bool includeAccountInKey, long maxGapTicks)
    {
        var clusters = new List<List<TradeExecution>>();
        // Within each key group, fills split into runs where each gap to the previous fill is at
        // most maxGapTicks, so fills at 0 s, 40 s and 80 s form one cluster even though it spans
        // more than 45 s.
        foreach (var grp in executions.GroupBy(x => ClusterKey(x, includeAccountInKey)))
        {
            var ordered = grp.OrderBy(x => x.TimestampUtcTicks).ToList();
            if (!ordered.Any())
                continue;

            var current = new List<TradeExecution> { ordered[0] };
            clusters.Add(current);
            for (int i = 1; i < ordered.Count; i++)
            {
                if (ordered[i].TimestampUtcTicks - current.Last().TimestampUtcTicks <= maxGapTicks)
                {
                    current.Add(ordered[i]);
                    continue;
                }

                current = new List<TradeExecution> { ordered[i] };
                clusters.Add(current);
            }
        }

        return clusters;
    }

    /// <summary>
    /// Candidates need the same normalized side, the same price family and a first fill within the
    /// window on either side of the follower; the nearest one wins, or null if none qualify.
    /// Nothing is removed, so one leader cluster can serve many followers.
    /// </summary>
    private static List<TradeExecution> FindBestLeaderCluster(
        List<List<TradeExecution>> leaderClusters,
        TradeExecution follower,
        string expectedSide,
        long fallbackWindowTicks)
    {
        return leaderClusters
            .Where(l =>
                NormalizeEntrySide(l.First().Side).Equals(expectedSide, StringComparison.OrdinalIgnoreCase) &&
                SamePriceFamily(l.First().Instrument, follower.Instrument) &&
                Math.Abs(l.First().TimestampUtcTicks - follower.TimestampUtcTicks) <= fallbackWindowTicks)
            .OrderBy(l => Math.Abs(l.First().TimestampUtcTicks - follower.TimestampUtcTicks))
            .FirstOrDefault();
    }

    /// <summary>
    /// Fills with a signal group by signal ID; otherwise they group by price family and side, so
    /// same-side MNQ and NQ fills share a key. The account prefix is added only when requested.
    /// </summary>
    private static string ClusterKey(TradeExecution execution, bool includeAccount)
    {
        var signal = string.IsNullOrWhiteSpace(execution.SignalId) ? string.Empty : execution.SignalId.Trim();
        if (!string.IsNullOrWhiteSpace(signal))
            return (includeAccount ? execution.AccountID + "|" : string.Empty) + "signal|" + signal;

        return (includeAccount ? execution.AccountID + "|" : string.Empty)
            + PriceFamily(GetBaseInstrument(execution.Instrument))
            + "|" + NormalizeEntrySide(execution.Side);
    }

    /// <summary>
    /// An empty family never matches, so blank instruments are never paired.
    /// </summary>
    private static bool SamePriceFamily(string left, string right)
    {
        var leftFamily = PriceFamily(GetBaseInstrument(left));
        var rightFamily = PriceFamily(GetBaseInstrument(right));
        return !string.IsNullOrWhiteSpace(leftFamily)
            && leftFamily.Equals(rightFamily, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Micro roots map to their full-size family root; any other root passes through unchanged.
    /// </summary>
    private static string PriceFamily(string root)
    {
        return (root ?? string.Empty).Trim().ToUpperInvariant() switch
        {
            "MNQ" => "NQ",
            "MES" => "ES",
            "MYM" => "YM",
            "M2K" => "RTY",
            "MCL" => "CL",
            "MGC" => "GC",
            "SIL" => "SI",
            var value => value
        };
    }

    /// <summary>
    /// This gives the factor that converts leader contracts into follower units: 1 for the same
    /// root, a different family or a blank root; 10 for a full-size leader with a micro follower;
    /// 0.1 for the reverse.
    /// </summary>
    private static double SymbolQuantityScale(string leaderRoot, string followerRoot)
    {
        var leader = (leaderRoot ?? string.Empty).Trim().ToUpperInvariant();
        var follower = (followerRoot ?? string.Empty).Trim().ToUpperInvariant();
        if (string.IsNullOrWhiteSpace(leader) || string.IsNullOrWhiteSpace(follower) || leader.Equals(follower, StringComparison.OrdinalIgnoreCase))
            return 1;

        if (!PriceFamily(leader).Equals(PriceFamily(follower), StringComparison.OrdinalIgnoreCase))
            return 1;

        bool leaderMicro = IsMicroRoot(leader);
        bool followerMicro = IsMicroRoot(follower);

        // Treat microcontracts as 1/10 notional for like products in the same price family.
        if (!leaderMicro && followerMicro)
            return 10;

        if (leaderMicro && !followerMicro)
            return 0.1;

        return 1;
    }

    private static bool IsMicroRoot(string root)
    {
        return (root ?? string.Empty).Trim().ToUpperInvariant() switch
        {
            "MNQ" or "MES" or "MYM" or "M2K" or "MCL" or "MGC" or "SIL" => true,
            _ => false
        };
    }

    /// <summary>
    /// Empty input returns 0; with an even count the two middle values are averaged, e.g. {1, 3, 5,
    /// 7} gives 4.
    /// </summary>
    private double CalculateMedian(IEnumerable<double> values)
    {
        var sorted = values.OrderBy(n => n).ToList();
        if (!sorted.Any()) return 0;
        int count = sorted.Count;
        int mid = count / 2;
        if (count % 2 == 0)
            return (sorted[mid - 1] + sorted[mid]) / 2.0;
        else
            return sorted[mid];
    }

    /// <summary>
    /// Keeps the colour's RGB but replaces its alpha with the given value.
    /// </summary>
    private static SolidColorPaint Paint(SKColor color, byte alpha = 255, float strokeThickness = 1f)
    {
        return new SolidColorPaint(new SKColor(color.Red, color.Green, color.Blue, alpha))
        {
            StrokeThickness = strokeThickness
        };
    }
    /// <summary>
    /// Builds a single axis named "PnL" whose labels are currency-formatted.
    /// </summary>
    private static ICartesianAxis[] CreatePnlAxes()
    {
        return new ICartesianAxis[]
        {
            CreateAxis(name: "PnL", labeler: value => Converters.Formatters.FormatCurrency(value))
        };
    }
    private static Axis CreateAxis(
        string[] labels = null,
        double labelsRotation = 0,
        string name = null,
        Func<double, string> labeler = null,
        bool showSeparators = true,
        double? minLimit = null,
        double? maxLimit = null,
        double? minStep = null)
    {
        // Each optional setting is applied only when supplied, so the Axis keeps its defaults
        // otherwise; separators are drawn unless showSeparators is false.
        var axis = new Axis
        {
            Name = name,
            LabelsRotation = labelsRotation,
            LabelsPaint = Paint(ChartText),
            NamePaint = Paint(ChartText),
            TextSize = 12
        };
        if (labels != null)
            axis.Labels = labels;
        if (labeler != null)
            axis.Labeler = labeler;
        if (showSeparators)
            axis.SeparatorsPaint = Paint(ChartGrid);
        if (minLimit.HasValue)
            axis.MinLimit = minLimit.Value;
        if (maxLimit.HasValue)
            axis.MaxLimit = maxLimit.Value;
        if (minStep.HasValue)
            axis.MinStep = minStep.Value;
        return axis;
    }
}
