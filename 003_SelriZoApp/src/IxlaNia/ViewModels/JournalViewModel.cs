/*
 * View model for the trade journal: it loads execution and latency records from JSON-lines files,
 * filters them by the user's selections and publishes statistics, chart series, a month calendar
 * and latency rows for binding. LoadDataAsync reads and deduplicates the data into _allTrades and
 * _allLatencies, then calls UpdateFilterOptions and ApplyFilters in that order. ApplyFilters is
 * the single refresh path: it rebuilds Trades and drives CalculateStats, BuildCharts,
 * BuildCalendar and BuildLatencyHierarchy from the filtered set. The month navigation commands
 * rebuild only the calendar from the already filtered Trades. Selection strings such as "All
 * Accounts" are sentinels that must match exactly between the option lists and the filter checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelriZo.Shared;
using SelriZo.App.Services;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.Kernel.Sketches;
using SkiaSharp;
using SelriZo.App.Models;

namespace IxlaNia.ViewModels
{
    public partial class JournalViewModel : ObservableObject
    {
        /// <summary>
        /// Full deduplicated set of executions from the last load; Trades holds only the filtered
        /// view of it.
        /// </summary>
        private List<TradeExecution> _allTrades = new();
        /// <summary>
        /// All latency records from the last load, unfiltered; date and account/platform scoping
        /// happen during each ApplyFilters call.
        /// </summary>
        private List<OrderLatencyRecord> _allLatencies = new();
        
        private readonly ConfigService _configService = new();

        [ObservableProperty]
        private ObservableCollection<TradeExecution> trades = new();

        [ObservableProperty]
        private ObservableCollection<LatencyLeaderRow> latencyRecords = new();

        [ObservableProperty]
        private ObservableCollection<CalendarWeekModel> calendarWeeks = new();
        
        [ObservableProperty]
        private string currentMonthName = "-";

        [ObservableProperty]
        private string totalNetProfit = "-";

        [ObservableProperty]
        private string expectancyFormatted = "-";

        [ObservableProperty]
        private string sqnFormatted = "-";

        [ObservableProperty]
        private string holdingTimeRatioFormatted = "-";

        [ObservableProperty]
        private string streakFormatted = "-";

        [ObservableProperty]
        private string payoutRatio = "-";

        [ObservableProperty]
        private string winRateLongShort = "0.0%";

        [ObservableProperty]
        private string avgWinTrade = "-";

        [ObservableProperty]
        private string avgLossTrade = "-";

        [ObservableProperty]
        private string largestProfitTrade = "-";

        [ObservableProperty]
        private string largestLossTrade = "-";

        [ObservableProperty]
        private ISeries[] series = Array.Empty<ISeries>();

        [ObservableProperty]
        private ICartesianAxis[] xAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ICartesianAxis[] yAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ISeries[] dayOfWeekSeries = Array.Empty<ISeries>();

        [ObservableProperty]
        private ICartesianAxis[] dayOfWeekXAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ICartesianAxis[] dayOfWeekYAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ISeries[] hourSeries = Array.Empty<ISeries>();

        [ObservableProperty]
        private ICartesianAxis[] hourXAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ICartesianAxis[] hourYAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ISeries[] instrumentSeries = Array.Empty<ISeries>();

        [ObservableProperty]
        private ICartesianAxis[] instrumentXAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ICartesianAxis[] instrumentYAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ISeries[] sidePnlSeries = Array.Empty<ISeries>();

        [ObservableProperty]
        private ICartesianAxis[] sidePnlXAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ICartesianAxis[] sidePnlYAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ISeries[] platformSeries = Array.Empty<ISeries>();

        [ObservableProperty]
        private ISeries[] seriesHolding = Array.Empty<ISeries>();

        [ObservableProperty]
        private ICartesianAxis[] holdingXAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ICartesianAxis[] holdingYAxes = Array.Empty<ICartesianAxis>();

        public List<string> WeekDays { get; } = new List<string>
        {
            "Mon",
            "Tue",
            "Wed",
            "Thu",
            "Fri",
            "Sat",
            "Sun"
        };

        [ObservableProperty]
        private string latencyHeaderText = "";

        [ObservableProperty]
        private ISeries[] scatterSeries = Array.Empty<ISeries>();

        [ObservableProperty]
        private ISeries[] seriesScatterSent = Array.Empty<ISeries>();

        [ObservableProperty]
        private ICartesianAxis[] scatterXAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ICartesianAxis[] scatterYAxes = Array.Empty<ICartesianAxis>();

        [ObservableProperty]
        private ISeries[] seriesScatterRejected = Array.Empty<ISeries>();

        [ObservableProperty]
        private ObservableCollection<AccountSummary> accountSummaries = new();

        [ObservableProperty]
        private ObservableCollection<SymbolSummary> symbolSummaries = new();

        [ObservableProperty]
        private ObservableCollection<SlippageRecord> slippageDetails = new();

        [ObservableProperty]
        private string avgSlippage = "-";

        [ObservableProperty]
        private string maxSlippage = "-";

        [ObservableProperty]
        private ObservableCollection<string> availableAccounts = new();

        /// <summary>
        /// Backing value for SelectedAccount; the literal "All Accounts" means no account filter
        /// and must stay identical to the first entry of AvailableAccounts.
        /// </summary>
        private string _selectedAccount = "All Accounts";

        [ObservableProperty]
        private ObservableCollection<string> availablePlatforms = new();

        /// <summary>
        /// Backing value for SelectedPlatform; "All Platforms" means no platform filter.
        /// </summary>
        private string _selectedPlatform = "All Platforms";

        private string _selectedSide = "All";

        /// <summary>
        /// These literals must match the cases in the date switches in ApplyFilters and
        /// BuildLatencyExecutionScope, where an unmatched string keeps every row.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> availableDateRanges = new() { "All Time", "Today", "Yesterday", "This Week", "This Month" };

        /// <summary>
        /// The journal opens scoped to today's trades, not all time.
        /// </summary>
        private string _selectedDateRange = "Today";

        public JournalViewModel()
        {
            YAxes = new ICartesianAxis[]
            {
                CreateAxis(null, 0, "PnL", x => Converters.Formatters.FormatCurrency(x))
            };

            DayOfWeekYAxes = CreatePnlAxes();
            HourYAxes = CreatePnlAxes();
            InstrumentYAxes = CreatePnlAxes();
            
            // The sentinels are added here so the selectors have a valid "all" choice before any
            // data is loaded.
            AvailableAccounts.Add("All Accounts");
            AvailablePlatforms.Add("All Platforms");
            
            // The calendar starts on the month containing today's date as returned by GetNyTime,
            // and is moved only by the navigation commands, independently of the date-range
            // filter.
            _currentCalendarMonth = GetNyTime(DateTime.UtcNow.Ticks).Date;

            ScatterYAxes = new ICartesianAxis[]
            {
                CreateAxis(null, 0, "PnL", val => Converters.Formatters.FormatCurrency(val))
            };
            ScatterXAxes = new ICartesianAxis[]
            {
                CreateAxis(null, 0, "Duration (minutes)", val => $"{val:0.0} min")
            };
        }

        [RelayCommand]
        private void PreviousMonth()
        {
            _currentCalendarMonth = _currentCalendarMonth.AddMonths(-1);
            // Rebuilds from the current filtered Trades, so account, platform, side and date-range
            // filters still apply to the new month.
            BuildCalendar(Trades.ToList());
        }

        [RelayCommand]
        private void NextMonth()
        {
            _currentCalendarMonth = _currentCalendarMonth.AddMonths(1);
            BuildCalendar(Trades.ToList());
        }

        public async Task LoadDataAsync()
        {
            IsLoading = true;
            try
            {
                // Trades are rebuilt from scratch on every load, so calling this again replaces
                // the data instead of appending to it.
                _allTrades.Clear();
                var journalDir = SelriZoPaths.JournalDirectory;
                if (Directory.Exists(journalDir))
                {
                    var files = Directory.GetFiles(journalDir, "executions-*.jsonl");
                    int skippedLines = 0;
                    foreach (var file in files)
                    {
                        // File reads run on the thread pool so the awaiting caller is not blocked.
                        var lines = await Task.Run(() => SharedFileReader.ReadAllLines(file));
                        foreach (var line in lines)
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;
                            try
                            {
                                var exe = JsonSerializer.Deserialize<TradeExecution>(line);
                                if (exe is not null)
                                {
                                    // When SignalId is empty but OrderType carries the copy
                                    // prefix, the remainder after the prefix becomes the SignalId,
                                    // which also keeps such entries out of duplicate collapsing
                                    // later.
                                    if (string.IsNullOrEmpty(exe.SignalId) && !string.IsNullOrEmpty(exe.OrderType) && exe.OrderType.StartsWith("QTB_NT8_COPY|", StringComparison.OrdinalIgnoreCase))
                                    {
                                        exe.SignalId = exe.OrderType.Substring("QTB_NT8_COPY|".Length);
                                    }
                                    _allTrades.Add(exe);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only the first three bad lines are logged individually; the
                                // summary below is written only when more than three were skipped.
                                skippedLines++;
                                if (skippedLines <= 3)
                                    AppLog.Write($"Journal skipped invalid execution line in {file}: {ex.Message}");
                            }
                        }
                    }
                    if (skippedLines > 3)
                        AppLog.Write($"Journal skipped {skippedLines} invalid execution line(s).");
                }
                var latenciesList = new List<OrderLatencyRecord>();
                if (Directory.Exists(journalDir))
                {
                    var latencyFiles = Directory.GetFiles(journalDir, "latency-*.jsonl");
                    int skippedLatencyLines = 0;
                    foreach (var file in latencyFiles)
                    {
                        // A latency file that cannot be read is logged and skipped, and the loop
                        // moves on to the next file.
                        try
                        {
                            var lines = await Task.Run(() => SharedFileReader.ReadAllLines(file));
                            foreach (var line in lines)
                            {
                                if (string.IsNullOrWhiteSpace(line)) continue;
                                try
                                {
                                    var lat = JsonSerializer.Deserialize<OrderLatencyRecord>(line);
                                    if (lat is not null)
                                    {
                                        latenciesList.Add(lat);
                                    }
                                }
                                catch { skippedLatencyLines++; }
                            }
                        }
                        catch (Exception ex)
                        {
                            AppLog.Write($"Journal could not read latency file {file}: {ex.Message}");
                        }
                    }
                    if (skippedLatencyLines > 0)
                        AppLog.Write($"Journal skipped {skippedLatencyLines} invalid latency line(s).");
                }
                _allLatencies = latenciesList;

                // Deduplication has to run before the filter options and filters are built, so
                // that every view sees the cleaned list.
                _allTrades = BuildCleanExecutionList(_allTrades);


                UpdateFilterOptions();
                ApplyFilters();
                
            }
            finally
            {
                // Cleared in finally so the loading flag resets even when reading or parsing
                // throws.
                IsLoading = false;
            }
        }

        private void UpdateFilterOptions()
        {
            // Accounts from both trades and latency records, deduplicated case-insensitively and
            // sorted, with blanks dropped.
            var accounts = _allTrades.Select(x => x.AccountID)
                .Concat(_allLatencies.Select(x => x.AccountID))
                .Where(x => !string.IsNullOrEmpty(x))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(x => x)
                .ToList();
            AvailableAccounts.Clear();
            AvailableAccounts.Add("All Accounts");
            foreach(var acc in accounts) AvailableAccounts.Add(acc);
            
            // if selected account is gone, reset to all
            if (!AvailableAccounts.Contains(SelectedAccount))
                SelectedAccount = "All Accounts";

            var platforms = _allTrades.Select(x => x.Platform)
                .Concat(_allLatencies.Select(x => x.Platform))
                .Where(x => !string.IsNullOrEmpty(x))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(x => x)
                .ToList();
            AvailablePlatforms.Clear();
            AvailablePlatforms.Add("All Platforms");
            foreach(var plat in platforms) AvailablePlatforms.Add(plat);
            
            // Contains uses the collection's default, case-sensitive equality, so a selection that
            // differs only in case from the rebuilt list is reset to the sentinel.
            if (!AvailablePlatforms.Contains(SelectedPlatform))
                SelectedPlatform = "All Platforms";
        }

        /// <summary>
        /// Rebuilds every derived view from _allTrades, _allLatencies and the current selections;
        /// each call starts again from the full lists.
        /// </summary>
        private void ApplyFilters()
        {
            IEnumerable<TradeExecution> query = _allTrades;

            if (SelectedAccount != "All Accounts")
                query = query.Where(x => string.Equals(x.AccountID, SelectedAccount, StringComparison.OrdinalIgnoreCase));

            if (SelectedPlatform != "All Platforms")
                query = query.Where(x => string.Equals(x.Platform, SelectedPlatform, StringComparison.OrdinalIgnoreCase));

            // Side is compared against the execution's raw Side value, so no Long/Buy
            // normalisation happens here.
            if (SelectedSide != "All")
                query = query.Where(x => string.Equals(x.Side, SelectedSide, StringComparison.OrdinalIgnoreCase));

            if (SelectedDateRange != "All Time")
            {
                var todayNy = GetNyTime(DateTime.UtcNow.Ticks).Date;
                query = query.Where(x =>
                {
                    var dateNy = GetNyTime(x.TimestampUtcTicks).Date;
                    return SelectedDateRange switch
                    {
                        "Today" => dateNy == todayNy,
                        "Yesterday" => dateNy == todayNy.AddDays(-1),
                        "This Week" => dateNy >= todayNy.AddDays(-(int)todayNy.DayOfWeek),
                        "This Month" => dateNy.Year == todayNy.Year && dateNy.Month == todayNy.Month,
                        _ => true
                    };
                });
            }

            // Trades is cleared and refilled in place, newest first, instead of being replaced
            // with a new collection.
            var filteredList = query.OrderByDescending(x => x.TimestampUtcTicks).ToList();
            Trades.Clear();
            foreach (var exe in filteredList) Trades.Add(exe);

            AppLog.Write($"ApplyFilters: SelectedAccount={SelectedAccount}, SelectedPlatform={SelectedPlatform}, SelectedSide={SelectedSide}, SelectedDateRange={SelectedDateRange}, resultList={filteredList.Count}");

            // Statistics receive every filtered execution, charts receive only close executions,
            // and the calendar picks out the closes itself.
            CalculateStats(filteredList);
            BuildCharts(filteredList.Where(IsCloseExecution).ToList());
            BuildCalendar(filteredList);

            // Latency records are filtered by date here only; account and platform are passed to
            // the builder, with null standing for "all".
            var filteredLatencies = _allLatencies.AsEnumerable();
            if (SelectedDateRange != "All Time")
            {
                var todayNy = GetNyTime(DateTime.UtcNow.Ticks).Date;
                filteredLatencies = filteredLatencies.Where(x =>
                {
                    var dateNy = GetNyTime(x.TimestampUtcTicks).Date;
                    return SelectedDateRange switch
                    {
                        "Today" => dateNy == todayNy,
                        "Yesterday" => dateNy == todayNy.AddDays(-1),
                        "This Week" => dateNy >= todayNy.AddDays(-(int)todayNy.DayOfWeek),
                        "This Month" => dateNy.Year == todayNy.Year && dateNy.Month == todayNy.Month,
                        _ => true
                    };
                });
            }
            
            BuildLatencyHierarchy(filteredLatencies.ToList(),
                SelectedAccount == "All Accounts" ? null : SelectedAccount,
                SelectedPlatform == "All Platforms" ? null : SelectedPlatform);
        }

        private void BuildCalendar(List<TradeExecution> allTrades)
        {
            // Only close executions contribute to daily PnL and trade counts.
            var allCloses = allTrades.Where(IsCloseExecution).ToList();
            AppLog.Write($"BuildCalendar: allTrades={allTrades.Count}, closedExecutions={allCloses.Count}, month={_currentCalendarMonth:yyyy-MM}");
            var todayNy = GetNyTime(DateTime.UtcNow.Ticks).Date;

            var currentMonthStart = new DateTime(_currentCalendarMonth.Year, _currentCalendarMonth.Month, 1);
            // The grid weeks run Monday to Sunday. A month beginning on Wednesday (DayOfWeek 3)
            // gives offset 2, so the grid starts on the Monday before it; a month beginning on
            // Sunday (0) gives -1, which wraps to 6.
            var startOffset = (int)currentMonthStart.DayOfWeek - 1;
            if (startOffset < 0) startOffset = 6;
            var firstDisplayDate = currentMonthStart.AddDays(-startOffset);

            // Dates are the date part of GetNyTime, so they match the cell dates built below,
            // which also have no time part.
            var closesByDate = allCloses
                .GroupBy(x => GetNyTime(x.TimestampUtcTicks).Date)
                .ToDictionary(g => g.Key, g => g.ToList());

            var calendarWeeks = new List<CalendarWeekModel>();
            // Six weeks of seven days, 42 cells, always cover a whole month whatever weekday it
            // starts on.
            for (int w = 0; w < 6; w++)
            {
                var week = new CalendarWeekModel();

                for (int d = 0; d < 7; d++)
                {
                    var date = firstDisplayDate.AddDays((w * 7) + d);

                    double netPnl = 0;
                    int tradesCount = 0;

                    if (closesByDate.TryGetValue(date, out var dayTrades))
                    {
                        // Daily net is realized PnL minus commission, summed over the day's
                        // closes.
                        netPnl = dayTrades.Sum(x => x.RealizedPnl - x.Commission);
                        // The count is of trades, not executions: partial closes sharing platform,
                        // account, instrument and entry time count as one.
                        tradesCount = CountClosedTradeGroups(dayTrades);
                    }

                    week.Days.Add(new CalendarDayModel
                    {
                        Date = date,
                        NetPnl = netPnl,
                        TradesCount = tradesCount,
                        IsCurrentMonth = date.Month == _currentCalendarMonth.Month,
                        IsToday = date == todayNy
                    });
                }

                calendarWeeks.Add(week);
            }

            // A new collection is assigned instead of modifying the old one, so the bound property
            // raises a single change.
            CalendarWeeks = new ObservableCollection<CalendarWeekModel>(calendarWeeks);

            // Leading and trailing days from neighbouring months are shown but left out of the
            // month total.
            var totalMonthPnl = calendarWeeks.SelectMany(w => w.Days).Where(d => d.IsCurrentMonth).Sum(d => d.NetPnl);
            CurrentMonthName = $"{_currentCalendarMonth:MMMM yyyy} ({FormatSignedPnl(totalMonthPnl)})";
        }

        private static int CountClosedTradeGroups(IEnumerable<TradeExecution> executions)
        {
            return executions.Where(IsCloseExecution).GroupBy(GetClosedTradeGroupKey).Count();
        }

        private static string GetClosedTradeGroupKey(TradeExecution execution)
        {
            // When no entry time is recorded the close's own timestamp is used, so such closes
            // group only with others at the exact same tick.
            var entryTicks = execution.EntryTimestampUtcTicks > 0 ? execution.EntryTimestampUtcTicks : execution.TimestampUtcTicks;
            // Null parts become empty strings and ticks use the invariant culture, so keys compare
            // consistently regardless of locale.
            return string.Join("|", new[]
            {
                execution.Platform ?? string.Empty,
                execution.AccountID ?? string.Empty,
                execution.Instrument ?? string.Empty,
                entryTicks.ToString(System.Globalization.CultureInfo.InvariantCulture)
            });
        }

        private string FormatSignedPnl(double val)
        {
            // Only positive values get an explicit plus sign; zero and negative values are
            // formatted unchanged.
            return val > 0 ? "+" + Converters.Formatters.FormatCurrency(val) : Converters.Formatters.FormatCurrency(val);
        }

        private void BuildLatencyHierarchy(List<OrderLatencyRecord> latencies, string? selectedAccount = null, string? selectedPlatform = null)
        {
            // The execution scope passed along is filtered only by side and date, while account
            // and platform reach the builder separately as these arguments.
            LatencyRecords = LatencyTimelineBuilder.Build(latencies, BuildLatencyExecutionScope(), selectedAccount, selectedPlatform, GetNyTime);
        }
    }
}
