/*
 * Holds the journal screen's summary figures and filter selections as bindable state. Most values
 * are source-generated observable properties whose change events let bound views refresh, and the
 * formatted strings start at zero-style defaults until they are set. The four selection setters
 * share one pattern: they store the new value and, only when it differs from the stored one, rerun
 * ApplyFilters so the filtered results follow every real change.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using IxlaNia.Converters;

#pragma warning disable WMC1505

namespace IxlaNia.ViewModels;

public partial class JournalViewModel : ObservableObject
{
    /// <summary>
    /// Setting this also raises a change event for LeaderTotalPnlFormatted, which has no field and
    /// is recomputed on each read.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(LeaderTotalPnlFormatted))]
    private double leaderTotalPnl;
    [ObservableProperty]
    private int totalTrades;
    [ObservableProperty]
    private int leaderTotalTrades;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(WinRateFormatted))]
    private double winRate;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(LeaderWinRateFormatted))]
    private double leaderWinRate;
    
    /// <summary>
    /// Computed on each read from TotalPnl, so bound views refresh it only when a change event
    /// names it.
    /// </summary>
    public string TotalPnlFormatted => Formatters.FormatCurrency(TotalPnl);
    public string LeaderTotalPnlFormatted => Formatters.FormatCurrency(LeaderTotalPnl);
    
    [ObservableProperty]
    private string winRateFormatted = "0%";
    [ObservableProperty]
    private string leaderWinRateFormatted = "0%";
    
    [ObservableProperty]
    private string profitFactor = "0.00";
    [ObservableProperty]
    private string largestTrade = "$0.00";
    [ObservableProperty]
    private string longStats = "$0.00";
    [ObservableProperty]
    private string shortStats = "$0.00";
    [ObservableProperty]
    private string totalCommission = "$0.00";
    
    [ObservableProperty]
    private ObservableCollection<AccountSummary> accountBreakdown = new();
    
    [ObservableProperty]
    private ObservableCollection<SymbolSummary> symbolBreakdown = new();

    [ObservableProperty]
    private ObservableCollection<SlippageRecord> slippageRecords = new();

    [ObservableProperty]
    private string averageSlippageFormatted = "0.0 pts";

    [ObservableProperty]
    private string averageLatencyFormatted = "0 ms";

    public string SelectedAccount
    {
        get => _selectedAccount;
        set
        {
            // SetProperty returns false when the value equals the current one, so assigning the
            // same account again does not refilter.
            if (SetProperty(ref _selectedAccount, value))
            {
                ApplyFilters();
            }
        }
    }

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

    /// <summary>The execution sides the side filter compares with.</summary>
    [ObservableProperty]
    private ObservableCollection<string> availableSides = new() { "All", "Buy", "Sell" };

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
    /// Follows the same pattern as the other selections: each distinct value triggers a full
    /// ApplyFilters pass.
    /// </summary>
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

}
