/*
 * Tests for the Journal and History view models, run against journal files that the add-on's
 * ExecutionLogger really writes. WriteJournal prepares a test home, saves a leader/follower config
 * and logs three round trips, then blocks until all 12 execution lines and 18 latency lines are on
 * disk. Each test must call it before building a view model and calling LoadDataAsync, because
 * loading reads those files. The tests then switch date range, account, side or month on the view
 * model and check totals, breakdowns, chart values, calendar cells and slippage or latency rows.
 */
using System.Globalization;
using IxlaNia.Converters;
using IxlaNia.ViewModels;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.Shared;
using Xunit;

namespace SelriZo.Tests.App;

/// <summary>
/// Journal and History over a journal written by the add-on's ExecutionLogger: leader Sim101 and follower Sim102
/// (multiplier 2), three round trips: one last month (ES, win), two on the 1st of this month (NQ short, loss; ES, win).
/// </summary>
public class JournalHistoryTests
{
    /// <summary>
    /// Falls back to the local zone when the "Eastern Standard Time" id is not found, so New York
    /// times can still be built.
    /// </summary>
    private static readonly TimeZoneInfo NewYork = FindNewYork();
    /// <summary>
    /// Midnight on the 1st of the current New York month, worked out once when the class loads and
    /// shared by every test.
    /// </summary>
    private static readonly DateTime ThisMonth = FirstOfMonthInNewYork();
    private static readonly DateTime LastMonth = ThisMonth.AddMonths(-1);

    /// <summary>
    /// Per-close net PnL is PnL minus that fill's commission: L1 498 and 946, L2 -202 and -434, L3
    /// 198 and 396. Summed, that gives 1402 over 6 trades, 2038 won against 636 lost (profit factor
    /// 3.20), and an expectancy of 1402 / 6 = 233.67.
    /// </summary>
    [Fact]
    public async Task Journal_LoadsTheAddOnJournalWithTotalsBreakdownsCalendarAndSlippage()
    {
        WriteJournal();
        // Appends a cut-off JSON line to the latency file, so the load has to skip exactly one bad
        // line and log it (checked against AppLog).
        File.AppendAllText(Directory.GetFiles(SelriZoPaths.JournalDirectory, "latency-*.jsonl")[0], "{\"OrderId\":\n");
        var journal = new JournalViewModel();

        await journal.LoadDataAsync();
        // Widens the range so that last month's round trip is counted too.
        journal.SelectedDateRange = "All Time";

        Assert.Contains("Journal skipped 1 invalid latency line(s).", File.ReadAllText(AppLog.LogPath));
        // Twelve rows, one per entry and close execution, but only the six closes count as trades.
        Assert.Equal(12, journal.Trades.Count);
        Assert.Equal(6, journal.TotalTrades);
        Assert.Equal(1402, journal.TotalPnl, 6);
        Assert.Equal("66.7% (4W / 2L)", journal.WinRateFormatted);
        Assert.Equal("3.20", journal.ProfitFactor);
        Assert.Equal((3, 494.0), (journal.LeaderTotalTrades, Math.Round(journal.LeaderTotalPnl, 6)));
        Assert.Equal("66.7% (2W / 1L)", journal.LeaderWinRateFormatted);
        Assert.Equal("$6.00 | $18.00", journal.TotalCommission);
        Assert.Equal("$946.00 | -$434.00", journal.LargestTrade);
        Assert.Equal("$2038.00 | 100.0% (4W / 0L)", journal.LongStats);
        Assert.Equal("-$636.00 | 0.0% (0W / 2L)", journal.ShortStats);
        Assert.Equal("$233.67", journal.ExpectancyFormatted);
        Assert.Equal("2 Wins | 2 Losses", journal.StreakFormatted);

        // Gross comes from the fills; for Sim102 that is 950 - 430 + 400 = 920, minus 12
        // commission, net 908.
        Assert.Equal(
            new[] { "Sim102|3|6|920|12|908", "Sim101|3|3|500|6|494" },
            journal.AccountBreakdown.Select(a => $"{a.AccountName}|{a.TotalTrades}|{a.ContractsTraded}|{a.GrossPnL:0.##}|{a.Commission:0.##}|{a.NetPnL:0.##}"));
        Assert.Equal(
            new[] { "ES 03-27|4|6|2050|12|2038", "NQ 03-27|2|3|-630|6|-636" },
            journal.SymbolBreakdown.Select(s => $"{s.Symbol}|{s.TotalTrades}|{s.ContractsTraded}|{s.GrossPnL:0.##}|{s.Commission:0.##}|{s.NetPnL:0.##}"));

        // The charts the page binds: cumulative daily PnL and its drawdown, PnL by side, trades per platform.
        Assert.Equal(new double?[] { 1444, 1402 }, ChartValues(journal.Series[0]));
        // The daily cumulative curve is 1444 and then 1402, so the drawdown from the 1444 peak is
        // 0 and then -42.
        Assert.Equal(new double?[] { 0, -42 }, ChartValues(journal.Series[1]));
        Assert.Equal(new double?[] { 2038, 0 }, ChartValues(journal.SidePnlSeries[0]));
        Assert.Equal(new double?[] { 0, -636 }, ChartValues(journal.SidePnlSeries[1]));
        Assert.Equal("NT8", Assert.Single(journal.PlatformSeries).Name);
        Assert.Equal(2, journal.ScatterSeries.Length);
        Assert.Single(journal.XAxes);

        // This month holds L2 and L3 only: -202 - 434 + 198 + 396 = -42 over four trades, all on
        // the 1st.
        Assert.Equal(ThisMonth.ToString("MMMM yyyy") + " (-$42.00)", journal.CurrentMonthName);
        var tradingDays = TradingDays(journal);
        Assert.Equal($"{ThisMonth:yyyy-MM-dd}|-42|4", Assert.Single(tradingDays));

        // Follower entries against the leader's: buy 0.25 worse, sell 0.50 worse, one at the same price.
        Assert.Equal(new[] { "0|200", "-0.50|300", "-0.25|150" }, journal.SlippageRecords.Select(r => $"{r.SlippageFormatted}|{r.LatencyMs}"));
        // Every record pairs leader Sim101 with follower Sim102. The latency per record matches
        // the follower delay given to each round trip.
        Assert.All(journal.SlippageRecords, r => Assert.Equal(("Sim101", "Sim102", 100.0), (r.LeaderAccount, r.FollowerAccount, r.QtyRatio)));
        // The mean of 0, -0.50 and -0.25 is -0.25.
        Assert.Equal("-0.25", journal.AverageSlippageFormatted);
        Assert.Equal("200 ms", journal.AverageLatencyFormatted);
    }

    /// <summary>
    /// Checks that each filter cuts the totals down to the matching closes only.
    /// </summary>
    [Fact]
    public async Task Journal_AccountSideAndDateRangeFiltersNarrowTheNumbers()
    {
        WriteJournal();
        var journal = new JournalViewModel();
        await journal.LoadDataAsync();

        Assert.Equal(new[] { "All Accounts", "Sim101", "Sim102" }, journal.AvailableAccounts);
        Assert.Equal(new[] { "All Platforms", "NT8" }, journal.AvailablePlatforms);

        journal.SelectedDateRange = "All Time";
        journal.SelectedAccount = "Sim102";
        // Only Sim102's closes remain: 946 - 434 + 396 = 908.
        Assert.Equal((3, 908.0), (journal.TotalTrades, Math.Round(journal.TotalPnl, 6)));
        Assert.Equal("Sim102", Assert.Single(journal.AccountBreakdown).AccountName);

        journal.SelectedAccount = "All Accounts";
        journal.SelectedSide = "Sell";
        // The Sell filter matches the execution side. With All Time still selected, the priced
        // Sell closes are those of the long round trips L1 and L3: four trades, 2038.
        Assert.Equal((4, 2038.0), (journal.TotalTrades, Math.Round(journal.TotalPnl, 6)));
        Assert.All(journal.Trades, t => Assert.Equal("Sell", t.Side));

        journal.SelectedSide = "All";
        journal.SelectedDateRange = "This Month";
        Assert.Equal((4, -42.0), (journal.TotalTrades, Math.Round(journal.TotalPnl, 6)));
        // Every row that is left lies at or after New York midnight on the 1st, converted to UTC.
        Assert.All(journal.Trades, t => Assert.True(new DateTime(t.TimestampUtcTicks) >= TimeZoneInfo.ConvertTimeToUtc(ThisMonth, NewYork)));
    }

    /// <summary>
    /// Steps the calendar back one month and then forward again.
    /// </summary>
    [Fact]
    public async Task Journal_MonthNavigationRebuildsTheCalendar()
    {
        WriteJournal();
        var journal = new JournalViewModel();
        await journal.LoadDataAsync();
        journal.SelectedDateRange = "All Time";

        journal.PreviousMonthCommand.Execute(null);

        // Last month has only L1, on day 15: 498 + 946 = 1444.
        Assert.Equal(LastMonth.ToString("MMMM yyyy") + " (+$1444.00)", journal.CurrentMonthName);
        Assert.Equal($"{LastMonth.AddDays(14):yyyy-MM-dd}|1444|2", Assert.Single(TradingDays(journal)));
        var days = journal.CalendarWeeks.SelectMany(w => w.Days).ToList();
        // The grid always has six Monday-first weeks of seven days. Days before and after the
        // month fill it out, and the IsCurrentMonth cells number the month's length.
        Assert.Equal(42, days.Count);
        Assert.Equal(DayOfWeek.Monday, days[0].Date.DayOfWeek);
        Assert.Equal(DateTime.DaysInMonth(LastMonth.Year, LastMonth.Month), days.Count(d => d.IsCurrentMonth));

        journal.NextMonthCommand.Execute(null);

        Assert.Equal(ThisMonth.ToString("MMMM yyyy") + " (-$42.00)", journal.CurrentMonthName);
        Assert.Equal($"{ThisMonth:yyyy-MM-dd}|-42|4", Assert.Single(TradingDays(journal)));
    }

    /// <summary>
    /// Checks the trade list order and the leader/follower latency tree in History.
    /// </summary>
    [Fact]
    public async Task History_ListsTheTradesAndBuildsTheLatencyTree()
    {
        WriteJournal();
        var history = new HistoryViewModel();

        await history.LoadDataAsync();
        history.SelectedDateRange = "All Time";

        Assert.Equal(12, history.Trades.Count);
        // Rows are ordered newest first: no timestamp is newer than the one before it.
        Assert.True(history.Trades.Zip(history.Trades.Skip(1)).All(p => p.First.TimestampUtcTicks >= p.Second.TimestampUtcTicks));
        Assert.Equal(new[] { "All Accounts", "Sim101", "Sim102" }, history.AvailableAccounts);

        Assert.Equal(
            new[] { "L3|ES 03-27|Filled Long", "L2|NQ 03-27|Filled Short", "L1|ES 03-27|Filled Long" },
            history.LatencyRecords.Select(r => $"{r.OrderId}|{r.Instrument}|{r.FinalState}"));
        // Records run newest first, so index 2 is L1, the last-month leader order.
        var leader = history.LatencyRecords[2];
        // A broker latency of 40 ms is the gap from Submitted (-50 ms) to Accepted (-10 ms). The
        // leader's local dispatch of 0 is shown as "-".
        Assert.Equal(("Sim101", "NT8", "40 ms", "-", "1", "6000"), (leader.AccountID, leader.Platform, leader.BrokerLatencyMs, leader.LocalDispatchMs, leader.Quantity, leader.Price));
        Assert.Equal(LastMonth.AddDays(14).AddHours(10).ToString("yyyy-MM-dd HH:mm:ss.fff"), leader.OrderTime);
        // The follower order is "FL1", and its parent id L1 puts it under the leader.
        var follower = Assert.Single(leader.Followers);
        Assert.Equal(("Sim102", "Filled Long", "15 ms", "4 ms", "2", "6000.25"), (follower.AccountID, follower.State, follower.BrokerLatencyMs, follower.LocalDispatchMs, follower.Quantity, follower.Price));
        // 950 is the follower's gross PnL on L1: 9.5 points × 2 × 50.
        Assert.Contains("PnL: +950.00", follower.Details);

        history.SelectedDateRange = "This Month";
        // This month keeps only L2 and L3: 2 accounts × 2 round trips × 2 executions.
        Assert.Equal(8, history.Trades.Count);
        Assert.Equal(new[] { "L3", "L2" }, history.LatencyRecords.Select(r => r.OrderId));

        // The account written in other letter case is one option, and its trades stay under it.
        Fill("SIM102", "Market", "L4", "ES 03-27", "Buy", 1, 6100, 6101, 50, NyTicks(ThisMonth.AddHours(15)), NyTicks(ThisMonth.AddHours(16)), commission: 2);
        for (var i = 0; i < 100 && CountLines("executions-*.jsonl") < 14; i++)
            Thread.Sleep(50);
        await history.LoadDataAsync();
        Assert.Equal(3, history.AvailableAccounts.Count);
        // The date range is still This Month, so Sim102's six rows are L2, L3 and the new L4, with
        // two executions each.
        history.SelectedAccount = history.AvailableAccounts[2];
        Assert.Equal(6, history.Trades.Count);
    }

    /// <summary>
    /// Reads a chart series' bound ObservableValue items back as plain nullable doubles.
    /// </summary>
    private static double?[] ChartValues(LiveChartsCore.ISeries series)
    {
        return ((IEnumerable<LiveChartsCore.Defaults.ObservableValue>)series.Values!).Select(v => v.Value).ToArray();
    }

    /// <summary>
    /// Days with trades in the shown month, as "date|net PnL|trade count".
    /// </summary>
    private static IEnumerable<string> TradingDays(JournalViewModel journal)
    {
        return journal.CalendarWeeks.SelectMany(w => w.Days)
            .Where(d => d.HasTrades && d.IsCurrentMonth)
            .Select(d => $"{d.Date:yyyy-MM-dd}|{d.NetPnl:0.##}|{d.TradesCount}");
    }

    /// <summary>
    /// Fixes the environment the formatted strings depend on: the test home, invariant culture, and
    /// "$" as currency symbol.
    /// </summary>
    private static void WriteJournal()
    {
        TestHome.Use();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Formatters.CurrencySymbol = "$";
        // Sim102 copies Sim101 with multiplier 2. This is why follower fills below use quantity 2
        // against the leader's 1.
        new ConfigService().SaveNt8Config(new Nt8ConfigFile
        {
            LeaderAccount = "Sim101",
            Followers = { new Nt8FollowerConfigRow { AccountID = "Sim102", Enabled = true, Multiplier = 2 } }
        });

        // signal, instrument, entry side, leader entry and exit, point value, entry time (New York), minutes held,
        // follower's delay (ms), entry and exit
        RoundTrip("L1", "ES 03-27", "Buy", 6000.00, 6010.00, 50, LastMonth.AddDays(14).AddHours(10), 20, 150, 6000.25, 6009.75);
        // A short: the follower enters 0.50 below the leader's sell and exits 0.25 above its
        // cover.
        RoundTrip("L2", "NQ 03-27", "Sell", 21000.00, 21010.00, 20, ThisMonth.AddHours(10), 5, 300, 20999.50, 21010.25);
        // Fills at the leader's exact prices, so this pair has zero slippage.
        RoundTrip("L3", "ES 03-27", "Buy", 6100.00, 6104.00, 50, ThisMonth.AddHours(14), 30, 200, 6100.00, 6104.00);

        // The logger appends in the background, as in the add-on: wait for every line.
        for (var i = 0; i < 100 && (CountLines("executions-*.jsonl") < 12 || CountLines("latency-*.jsonl") < 18); i++)
            Thread.Sleep(50);
        // Exact counts: 3 round trips × 2 accounts × 2 executions = 12, and × 2 orders × 3 states
        // = 18.
        Assert.Equal((12, 18), (CountLines("executions-*.jsonl"), CountLines("latency-*.jsonl")));
    }

    /// <summary>
    /// Logs one leader and one follower round trip for a signal, plus latency events for both entry
    /// orders.
    /// </summary>
    private static void RoundTrip(string signal, string instrument, string side, double entry, double exit, double pointValue,
        DateTime entryNy, int heldMinutes, int followerDelayMs, double followerEntry, double followerExit)
    {
        var entryTicks = NyTicks(entryNy);
        var exitTicks = NyTicks(entryNy.AddMinutes(heldMinutes));
        // The follower's entry and exit are both shifted later by this delay, converted to ticks.
        var delay = TimeSpan.FromMilliseconds(followerDelayMs).Ticks;
        Fill("Sim101", "Market", signal, instrument, side, 1, entry, exit, pointValue, entryTicks, exitTicks, commission: 2);
        // The follower fill carries the signal in its order type, doubles the quantity and doubles
        // the commission.
        Fill("Sim102", "QTB_NT8_COPY|" + signal, signal, instrument, side, 2, followerEntry, followerExit, pointValue, entryTicks + delay, exitTicks + delay, commission: 4);

        Latency(signal, signal, "Sim101", instrument, entryTicks, 1, entry, 1, 0);
        // The follower order id is "F" plus the signal, and its parent is the leader's id. This
        // link builds the History tree.
        Latency("F" + signal, signal, "Sim102", instrument, entryTicks + delay, 2, followerEntry, 2, 4);
    }

    private static void Fill(string account, string orderType, string signal, string instrument, string side, double quantity,
        double entry, double exit, double pointValue, long entryTicks, long exitTicks, double commission)
    {
        // Sign of the move. A short (Sell) gains when the exit is below the entry.
        var direction = side == "Buy" ? 1 : -1;
        var execution = new TradeExecution { SignalId = signal, Platform = "NT8", AccountID = account, Instrument = instrument, OrderType = orderType, Quantity = quantity, Commission = commission };
        // The entry execution carries no realized PnL. Both executions get the same commission and
        // the same entry time.
        ExecutionLogger.LogExecution(Copy(execution, $"{account}-{signal}_entry", side, entry, 0, entryTicks, entryTicks));
        // The close takes the opposite side and carries all the realized PnL. For L2's follower:
        // -1 × (21010.25 - 20999.50) × 2 × 20 = -430.
        ExecutionLogger.LogExecution(Copy(execution, $"{account}-{signal}_close", side == "Buy" ? "Sell" : "Buy", exit,
            direction * (exit - entry) * quantity * pointValue, entryTicks, exitTicks));
    }

    /// <summary>
    /// Builds a new execution from the shared fields of e plus the given id, side, price, PnL and
    /// times.
    /// </summary>
    private static TradeExecution Copy(TradeExecution e, string id, string side, double price, double pnl, long entryTicks, long ticks)
    {
        return new TradeExecution
        {
            ExecutionId = id, SignalId = e.SignalId, Platform = e.Platform, AccountID = e.AccountID, Instrument = e.Instrument,
            OrderType = e.OrderType, Side = side, Quantity = e.Quantity, Price = price, Commission = e.Commission,
            RealizedPnl = pnl, EntryTimestampUtcTicks = entryTicks, TimestampUtcTicks = ticks
        };
    }

    /// <summary>An order's Submitted, Accepted and Filled events, filled at <paramref name="filledTicks"/>.</summary>
    private static void Latency(string orderId, string parent, string account, string instrument, long filledTicks, double quantity, double price, double multiplier, double localDispatchMs)
    {
        // Sim101's events are spaced for a broker latency of 40 ms, every other account's for 15
        // ms.
        var brokerMs = account == "Sim101" ? 40 : 15;
        // Submitted comes brokerMs + 10 ms before the fill and Accepted 10 ms before it. The
        // Submitted-to-Accepted gap therefore equals brokerMs.
        foreach (var (state, offsetMs) in new[] { ("Submitted", -brokerMs - 10), ("Accepted", -10), ("Filled", 0) })
        {
            ExecutionLogger.LogLatency(new OrderLatencyRecord
            {
                OrderId = orderId, ParentLeaderOrderId = parent, AccountID = account, Instrument = instrument, Platform = "NT8",
                State = state, TimestampUtcTicks = filledTicks + TimeSpan.FromMilliseconds(offsetMs).Ticks,
                Quantity = quantity, Price = price, Multiplier = multiplier, LocalDispatchMs = localDispatchMs
            });
        }
    }

    /// <summary>
    /// Counts the non-empty lines across all journal files that match the pattern. Returns 0 until
    /// the directory exists, so it can be polled while the logger writes.
    /// </summary>
    private static int CountLines(string pattern)
    {
        return Directory.Exists(SelriZoPaths.JournalDirectory)
            ? Directory.GetFiles(SelriZoPaths.JournalDirectory, pattern).Sum(f => SharedFileReader.ReadAllLines(f).Count(l => l.Length > 0))
            : 0;
    }

    /// <summary>
    /// Reads the time as New York wall-clock time and returns its UTC ticks, the form the journal
    /// stores.
    /// </summary>
    private static long NyTicks(DateTime newYorkTime) => TimeZoneInfo.ConvertTimeToUtc(newYorkTime, NewYork).Ticks;

    private static DateTime FirstOfMonthInNewYork()
    {
        // The current New York date, so the month does not depend on the machine's own zone.
        var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, NewYork);
        return new DateTime(now.Year, now.Month, 1);
    }

    private static TimeZoneInfo FindNewYork()
    {
        try { return TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time"); }
        catch (TimeZoneNotFoundException) { return TimeZoneInfo.Local; }
    }
}
