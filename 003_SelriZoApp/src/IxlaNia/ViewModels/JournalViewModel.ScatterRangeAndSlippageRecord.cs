using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using SelriZo.Shared;

namespace IxlaNia.ViewModels;

public partial class JournalViewModel : ObservableObject
{
    private static double CalculateScatterMaxDuration(IReadOnlyList<double> durations)
    {
        if (durations.Count == 0) return 1.0;

        var ordered = durations.OrderBy(x => x).ToArray();
        double maxValue = ordered[^1];
        // Nearest-rank 95th percentile: with 20 samples, ceil(19) - 1 picks index 18. The clamp
        // keeps tiny lists in bounds.
        int p95Index = Math.Clamp((int)Math.Ceiling(ordered.Length * 0.95) - 1, 0, ordered.Length - 1);
        double p95Value = ordered[p95Index];

        // Keep one extreme spike from flattening the whole chart.
        double rangeMax = (p95Value > 0.5 && maxValue > p95Value * 2.5)
            ? p95Value * 1.35
            : maxValue;
        // Floor of 1 so an all-zero or near-zero set still gets a visible axis.
        rangeMax = Math.Max(1.0, rangeMax);

        // Snaps the axis to whole units up to 12, to fives up to 60, then to fifteens. For
        // example, 37.2 becomes 40 and 73 becomes 75.
        if (rangeMax <= 12) return Math.Ceiling(rangeMax);
        if (rangeMax <= 60) return Math.Ceiling(rangeMax / 5) * 5;
        return Math.Ceiling(rangeMax / 15) * 15;
    }
}

public sealed class SlippageRecord
{
    public long SortTicks { get; set; }
    public string Time { get; set; } = string.Empty;
    public string LeaderPlatform { get; set; } = string.Empty;
    public string LeaderAccount { get; set; } = string.Empty;
    public string FollowerPlatform { get; set; } = string.Empty;
    public string FollowerAccount { get; set; } = string.Empty;
    public string LeaderInstrument { get; set; } = string.Empty;
    public string FollowerInstrument { get; set; } = string.Empty;
    public string OrderType { get; set; } = string.Empty;
    public string Side { get; set; } = string.Empty;
    public double Quantity { get; set; }
    public double LeaderPrice { get; set; }
    public double FollowerPrice { get; set; }
    public double? SlippagePoints { get; set; }
    public double QtyRatio { get; set; }
    public double? LatencyMs { get; set; }
    public string LeaderPriceFormatted => LeaderPrice.ToString("0.00##");
    public string FollowerPriceFormatted => FollowerPrice.ToString("0.00##");
    public string SlippageFormatted => SlippagePoints is { } s ? s.ToString("+0.00;-0.00;0") : "-";
    /// <summary>
    /// Appends "%" without scaling, so QtyRatio must already be a percentage.
    /// </summary>
    public string QtyRatioFormatted => QtyRatio.ToString("0.0") + "%";
    public string LatencyFormatted => LatencyMs switch { null => "-", < 1 => "<1 ms", var ms => ms.Value.ToString("0") + " ms" };
}
