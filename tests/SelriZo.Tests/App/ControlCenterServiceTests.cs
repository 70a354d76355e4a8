/*
 * Drives the Control Center's services and view models against the files the trading add-ons read,
 * then reads those files back the way the add-ons do: through the SelriZo.Shared readers and, for
 * the NT8 config, the add-on's private ParseConfig called by reflection. Each test therefore
 * checks both the writer and the reader of one file. Every test first calls TestHome.Use() and
 * then works only through SelriZoPaths, AppLog and the folders they name. Tests that need the
 * network use VendorApiStandIn.Server: they fill its folder with the calendar feed or update
 * manifest before the service runs, and read its bundles folder afterwards. Background work is
 * waited for by polling a file or property for up to about ten seconds, or by awaiting the
 * service's update event.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text.Json;
using System.Reflection;
using System.Text.RegularExpressions;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.App.ViewModels;
using SelriZo.Shared;
using SelriZo.Stubs.VendorApi;
using Xunit;

namespace SelriZo.Tests.App;

/// <summary>The Control Center's services, with the add-on's readers (SelriZo.Shared) on the other side of the files.</summary>
public class ControlCenterServiceTests
{
    [Fact]
    public void EmergencyCommands_WrittenByCommandService_AreReadByTheAddOnInOrder()
    {
        TestHome.Use();
        var commands = new CommandService();

        commands.SendCommand(ControlCommandAction.FlattenAll, ControlPlatform.All, "", "Control Center");
        commands.SendCommand(ControlCommandAction.CancelAllOrders, ControlPlatform.All, "", "Control Center");
        commands.SendCommand(ControlCommandAction.FlattenAccount, ControlPlatform.NT8, "Sim101", "Control Center");
        commands.SendCommand(ControlCommandAction.CancelAccountOrders, ControlPlatform.Quantower, "QT-7", "Control Center");
        commands.SendCommand(ControlCommandAction.SynchronizeMismatch, ControlPlatform.NT8, "Sim102", "MES 03-27");
        commands.SendCommand(ControlCommandAction.IgnoreMismatch, ControlPlatform.NT8, "Sim102", "MES 03-27");
        commands.SendCommand(ControlCommandAction.ClearAlerts, ControlPlatform.All, "", "Control Center");

        var nt8 = ReadCommands(SelriZoPaths.Nt8CommandDirectory);
        var quantower = ReadCommands(SelriZoPaths.QuantowerCommandDirectory);

        // A command sent to ControlPlatform.All lands in both command folders with an empty
        // account. An account command lands only in its own platform's folder. The expected lists
        // depend on one folder's file names sorting in send order. The last SendCommand argument
        // becomes Reason, so nt8[3], the SynchronizeMismatch for Sim102, carries "MES 03-27".
        Assert.Equal(
            new[] { "FlattenAll|", "CancelAllOrders|", "FlattenAccount|Sim101", "SynchronizeMismatch|Sim102", "IgnoreMismatch|Sim102", "ClearAlerts|" },
            nt8.Select(c => c.Action + "|" + c.AccountID));
        Assert.Equal(
            new[] { "FlattenAll|", "CancelAllOrders|", "CancelAccountOrders|QT-7", "ClearAlerts|" },
            quantower.Select(c => c.Action + "|" + c.AccountID));
        // Each command must still be unexpired when it is read straight after sending, judged
        // against the current UTC ticks.
        Assert.All(nt8.Concat(quantower), c => Assert.False(ControlCommandSafety.IsExpired(c, DateTime.UtcNow.Ticks)));
        Assert.Equal("MES 03-27", nt8[3].Reason);
        Assert.Equal(ControlPlatform.Quantower, quantower[2].Platform);
    }

    [Fact]
    public void EmergencyCommands_FlattenRightAfterCancel_IsSentWhileARepeatIsDropped()
    {
        TestHome.Use();
        var commands = new CommandService();

        commands.SendCommand(ControlCommandAction.CancelAccountOrders, ControlPlatform.NT8, "Sim102", "Control Center");
        commands.SendCommand(ControlCommandAction.FlattenAccount, ControlPlatform.NT8, "Sim102", "Control Center");
        commands.SendCommand(ControlCommandAction.FlattenAccount, ControlPlatform.NT8, "Sim102", "Control Center");
        commands.SendCommand(ControlCommandAction.FlattenAll, ControlPlatform.All, "", "Control Center");
        commands.SendCommand(ControlCommandAction.FlattenAll, ControlPlatform.All, "", "Control Center");

        // Of the five sends, only three reach the NT8 folder. FlattenAccount right after
        // CancelAccountOrders for the same account is kept because the action differs. The second
        // FlattenAccount and the second FlattenAll each repeat the send just before them and are
        // dropped. FlattenAll reaches this folder because its platform is All.
        Assert.Equal(
            new[] { ControlCommandAction.CancelAccountOrders, ControlCommandAction.FlattenAccount, ControlCommandAction.FlattenAll },
            ReadCommands(SelriZoPaths.Nt8CommandDirectory).Select(c => c.Action));
    }

    /// <summary>
    /// The assertions that use this helper rely on ordinal name order matching send order. A
    /// command file that sorted differently would fail them even if it parsed.
    /// </summary>
    private static List<ControlCommand> ReadCommands(string directory)
    {
        // As the add-on's ProcessControlCommands: *.json in name order.
        return Directory.GetFiles(directory, "*.json").OrderBy(f => f, StringComparer.Ordinal)
            .Select(f => ControlCenterSimpleJson.DeserializeCommand(SharedFileReader.ReadAllText(f)))
            .ToList();
    }

    [Fact]
    public void Settings_SavedThroughConfigService_AreLoadedByTheAddOnWithTheSameValues()
    {
        TestHome.Use();
        var settings = new SettingsViewModel(new ConfigService(), new CommandService());
        string? saveMessage = null;
        var saved = false;
        settings.SaveCompleted += (ok, message) => { saved = ok; saveMessage = message; };

        // Index 1 selects Quantower as the leader platform; the loaded config shows it as
        // BridgeLeaderPlatform.Quantower.
        settings.LeaderPlatformIndex = 1;
        settings.LeaderAccount = "QT-Lead";
        // A NaN DailyProfitTarget is not refused. The save succeeds with a message saying so, and
        // the add-on reads the value as 0.
        settings.Nt8Followers.Add(new Nt8FollowerConfigRow
        {
            AccountID = "Sim102", Enabled = true, Multiplier = 2.5, DailyMaxLoss = 750.5, DailyProfitTarget = double.NaN,
            RequireManualApprovalForMismatches = false, TimeLockEnabled = true, TimeLockStart = "08:15", TimeLockEnd = "15:45",
            NewsFilterEnabled = true, NewsFilterImpact = "HighAndMedium", NewsFilterBufferMin = 5, RoundMicroToMini = true
        });
        settings.Nt8Followers.Add(new Nt8FollowerConfigRow { AccountID = "Sim103", Enabled = false });
        settings.SaveConfigsCommand.Execute(null);

        Assert.True(saved, saveMessage);
        Assert.Contains("DailyProfitTarget was empty and was set to 0", saveMessage);

        // The add-on loads the file with its own ParseConfig.
        var config = typeof(NinjaTrader.NinjaScript.AddOns.QuantowerSelriZoNt8AccountCopier)
            .GetMethod("ParseConfig", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, new object[] { SharedFileReader.ReadAllText(SelriZoPaths.Nt8ConfigPath) })!;
        Assert.Equal(BridgeLeaderPlatform.Quantower, Prop(config, "LeaderPlatform"));
        Assert.Equal("QT-Lead", Prop(config, "LeaderAccount"));
        // StatusOutputPath is never set on the view model, yet it loads as
        // SelriZoPaths.Nt8StatusPath.
        Assert.Equal(SelriZoPaths.Nt8StatusPath, Prop(config, "StatusOutputPath"));
        var followers = ((System.Collections.IEnumerable)Prop(config, "Followers")!).Cast<object>().ToList();
        Assert.Equal(new object[] { "Sim102", "Sim103" }, followers.Select(f => Prop(f, "AccountID")));
        var sim102 = followers[0];
        Assert.Equal(true, Prop(sim102, "Enabled"));
        Assert.Equal(2.5, Prop(sim102, "Multiplier"));
        Assert.Equal(750.5, Prop(sim102, "DailyMaxLoss"));
        Assert.Equal(0d, Prop(sim102, "DailyProfitTarget"));
        Assert.Equal(false, Prop(sim102, "RequireManualApprovalForMismatches"));
        Assert.Equal(true, Prop(sim102, "TimeLockEnabled"));
        Assert.Equal("08:15", Prop(sim102, "TimeLockStart"));
        Assert.Equal("HighAndMedium", Prop(sim102, "NewsFilterImpact"));
        Assert.Equal(5, Prop(sim102, "NewsFilterBufferMin"));
        Assert.Equal(true, Prop(sim102, "NoMixedContracts"));
        Assert.Equal(false, Prop(followers[1], "Enabled"));
        Assert.Equal("QT-Lead", TradeMessageJson.GetString(SharedFileReader.ReadAllText(SelriZoPaths.QuantowerConfigPath), "LeaderAccount"));
        // A successful save also writes the Quantower config and queues exactly one ReloadConfig
        // command for NT8.
        Assert.Equal(ControlCommandAction.ReloadConfig, Assert.Single(ReadCommands(SelriZoPaths.Nt8CommandDirectory)).Action);
    }

    /// <summary>
    /// The add-on's config types are reached only through the object ParseConfig returns, so
    /// properties are read by name. For a missing property, GetProperty returns null and GetValue
    /// then throws NullReferenceException, so the test errors instead of failing an assertion.
    /// </summary>
    private static object? Prop(object target, string name) => target.GetType().GetProperty(name)!.GetValue(target);

    [Fact]
    public void Settings_RefusedByConfigValidator_AreNotWritten()
    {
        TestHome.Use();
        var settings = new SettingsViewModel(new ConfigService(), new CommandService());
        string saveMessage = "";
        var saved = true;
        settings.SaveCompleted += (ok, message) => { saved = ok; saveMessage = message; };

        settings.Nt8Followers.Add(new Nt8FollowerConfigRow { AccountID = "Sim102", Multiplier = 0 });
        // The two account IDs differ only in case, so the duplicate check must ignore case.
        // Together with Multiplier 0 and DailyMaxLoss -5, this gives three errors, and all of them
        // must appear in the one save message.
        settings.Nt8Followers.Add(new Nt8FollowerConfigRow { AccountID = "sim102", DailyMaxLoss = -5 });
        settings.SaveConfigsCommand.Execute(null);

        Assert.False(saved);
        Assert.Contains("Multiplier must be greater than 0", saveMessage);
        Assert.Contains("Account ID is used more than once", saveMessage);
        Assert.Contains("DailyMaxLoss is negative", saveMessage);
        // A refused save writes neither the NT8 config nor any command file.
        Assert.False(File.Exists(SelriZoPaths.Nt8ConfigPath));
        Assert.Empty(Directory.GetFiles(SelriZoPaths.Nt8CommandDirectory, "*.json"));
    }

    [Fact]
    public void AppSettings_ThemeAndUpdateCheck_AreSavedAndAFailedSaveIsNotReportedAsSaved()
    {
        TestHome.Use();
        var settings = new AppSettingsService();
        // SetTheme reports success and stores the name capitalised: "dark" reads back as "Dark".
        Assert.True(settings.SetTheme("dark"));
        settings.SetCheckForUpdatesOnStartup(false);
        Assert.Equal(("Dark", false), (settings.CurrentTheme, settings.CheckForUpdatesOnStartup));

        var settingsPath = Path.Combine(SelriZoPaths.ConfigDirectory, "app-settings.json");
        // The earlier saves created the file, so it is deleted before a folder of the same name is
        // put in its place.
        File.Delete(settingsPath);
        Directory.CreateDirectory(settingsPath); // a folder where the file goes: the file cannot be written
        Assert.False(settings.SetTheme("Light"));
        settings.SetCheckForUpdatesOnStartup(true);
        // SetCheckForUpdatesOnStartup returns nothing, so the log is the only evidence: neither
        // failed save may be logged as saved.
        Assert.DoesNotContain("App theme saved: Light", File.ReadAllText(AppLog.LogPath));
        Assert.DoesNotContain("CheckForUpdatesOnStartup saved: True", File.ReadAllText(AppLog.LogPath));
    }

    [Fact]
    public void Heartbeat_StopAndStartCopying_IsReadByTheAddOnAndSurvivesARestart()
    {
        TestHome.Use();
        var copyStatePath = Path.Combine(SelriZoPaths.ConfigDirectory, "copy-state.json");

        using (new HeartbeatService())
        {
            // Stopping copying writes an inactive heartbeat and also CopyingActive false to
            // copy-state.json.
            HeartbeatService.SetCopyingActive(false);
            Assert.False(ReadHeartbeat().IsActive);
            Assert.False(TradeMessageJson.GetBool(File.ReadAllText(copyStatePath), "CopyingActive"));
        }

        // The static flag is forced to true before the second service is built. This shows that
        // construction reloads the stored state instead of keeping the in-memory value.
        HeartbeatService.IsCopyingActive = true;
        using (new HeartbeatService())
        {
            // A restarted Control Center loads the stopped state again.
            Assert.False(HeartbeatService.IsCopyingActive);
            Assert.False(ReadHeartbeat().IsActive);

            HeartbeatService.SetCopyingActive(true);
            var heartbeat = ReadHeartbeat();
            Assert.True(heartbeat.IsActive);
            // The timestamp must be under 5 seconds old, so the heartbeat was rewritten when
            // copying started.
            Assert.True(DateTime.UtcNow.Ticks - heartbeat.TimestampUtcTicks < TimeSpan.FromSeconds(5).Ticks);
        }

        // After the second service is disposed, the heartbeat reads inactive even though copying
        // was last set active.
        Assert.False(ReadHeartbeat().IsActive);
    }

    private static ControlCenterHeartbeat ReadHeartbeat()
    {
        return ControlCenterSimpleJson.DeserializeHeartbeat(SharedFileReader.ReadAllText(SelriZoPaths.HeartbeatPath));
    }

    [Fact]
    public async Task News_FetchedFromTheCalendarFeed_AreWrittenForTheAddOnAndKeptWhenTheFeedFails()
    {
        TestHome.Use();
        var feedPath = Path.Combine(VendorApiStandIn.Server.Folder, VendorApiServer.CalendarPath);
        // Of the four rows, only the two USD rows with High and Medium impact are expected in the
        // cache. The Low USD row and the EUR row are left out. Dates carry a -05:00 offset, so
        // 08:30 becomes 13:30 UTC.
        File.WriteAllText(feedPath, """
            [
              {"title":"CPI m/m","country":"USD","date":"2026-12-10T08:30:00-05:00","impact":"High","forecast":"0.3%","previous":"0.2%"},
              {"title":"S&P Global Manufacturing PMI","country":"USD","date":"2026-12-10T10:30:00-05:00","impact":"Medium","forecast":"","previous":""},
              {"title":"Mortgage Delinquencies","country":"USD","date":"2026-12-10T11:00:00-05:00","impact":"Low","forecast":"","previous":""},
              {"title":"ECB Press Conference","country":"EUR","date":"2026-12-10T08:45:00-05:00","impact":"High","forecast":"","previous":""}
            ]
            """);

        using var news = new NewsService();
        List<NewsEventEntry>? events = null;
        // NewsService fetches without being asked after construction. This loop polls the cache
        // file every 100 ms for up to 100 rounds, about 10 seconds, until it holds events.
        for (var i = 0; i < 100 && events is not { Count: > 0 }; i++)
        {
            await Task.Delay(100);
            events = File.Exists(SelriZoPaths.NewsEventsPath) ? NewsEventCache.Parse(SharedFileReader.ReadAllText(SelriZoPaths.NewsEventsPath)) : null;
        }

        Assert.NotNull(events);
        Assert.Equal(new[] { "CPI m/m", "S&P Global Manufacturing PMI" }, events.Select(e => e.Title));
        Assert.Equal(new DateTime(2026, 12, 10, 13, 30, 0, DateTimeKind.Utc), events[0].TimeUtc);
        // With HighOnly and a 2-minute buffer, one minute after CPI counts as near and yields CPI
        // as the title. The Medium PMI does not count under HighOnly, even at its own time.
        Assert.True(NewsEventCache.IsNear(events, "HighOnly", 2, events[0].TimeUtc.AddMinutes(1), out var title, out _));
        Assert.Equal("CPI m/m", title);
        Assert.False(NewsEventCache.IsNear(events, "HighOnly", 2, events[1].TimeUtc, out _, out _));

        File.Delete(feedPath);
        await news.FetchAndProcessNewsAsync();

        Assert.Equal(2, NewsEventCache.Parse(SharedFileReader.ReadAllText(SelriZoPaths.NewsEventsPath))!.Count);

        // Under a culture with another calendar the times are still written as ISO UTC.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // th-TH uses the Thai Buddhist calendar, where 2026 is year 2569. Times formatted with the
        // current culture would therefore not parse back, so the first event must still read as
        // the same UTC time.
        await news.FetchAndProcessNewsAsync();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(events[0].TimeUtc, NewsEventCache.Parse(SharedFileReader.ReadAllText(SelriZoPaths.NewsEventsPath))![0].TimeUtc);
    }

    [Fact]
    public async Task License_ActivationAndTrial_AreRefusedByTheServerAndStatusStaysInactive()
    {
        TestHome.Use();
        // VendorApiStandIn.Server is read and discarded so its getter runs before LicenseService
        // makes its requests.
        _ = VendorApiStandIn.Server;
        var licenses = new LicenseService();

        var activation = await licenses.ValidateLicenseOnlineAsync("SZ-2026-ABCD-EFGH");
        var trial = await Assert.ThrowsAsync<Exception>(() => licenses.StartTrialAsync("trader@example.com"));

        Assert.False(activation.IsValid);
        Assert.Equal("License key was refused by the licence server.", activation.Reason);
        Assert.Equal("Trials cannot be started on this server.", trial.Message);
        // Neither refusal leaves a licence file, and the status stays INACTIVE and not valid.
        Assert.False(File.Exists(SelriZoPaths.LicensePath));
        Assert.Equal(SelriZoLicenseState.INACTIVE, licenses.GetStatus().State);
        Assert.False(licenses.GetStatus().IsValid);
    }

    [Fact]
    public async Task SupportBundle_IsRedactedWithoutTheAgreementAndSentToTheServer()
    {
        TestHome.Use();
        var api = VendorApiStandIn.Server;
        const string key = "SZ-2026-ABCD-EFGH-7788";
        var profile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        Directory.CreateDirectory(SelriZoPaths.LicenseDirectory);
        // The key goes both into key.txt and into the NT8 log next to an email address. The NT8
        // config holds a path under the user profile. This gives the bundle something to mask in
        // each file.
        File.WriteAllText(Path.Combine(SelriZoPaths.LicenseDirectory, "key.txt"), key);
        Directory.CreateDirectory(SelriZoPaths.LogDirectory);
        File.WriteAllText(SelriZoPaths.Nt8LogPath, $"licence {key} activated for trader@example.com\nCOPY Sim101 -> Sim102 ok\n");
        Directory.CreateDirectory(SelriZoPaths.ConfigDirectory);
        // The agreement exists and is accepted, yet the bundle must leave it out.
        File.WriteAllText(SelriZoPaths.AgreementPath, "{\"IsAccepted\":true,\"Username\":\"trader\"}");
        File.WriteAllText(SelriZoPaths.Nt8ConfigPath, JsonSerializer.Serialize(new { AuditLogPath = Path.Combine(profile, "logs", "nt8.log") }));

        var result = await new SupportBundleService().SubmitBugOnlineAsync("trader@example.com", "Flatten All did not reach Sim102.");

        var ticket = Regex.Match(result, @"Ticket: (\S+)$").Groups[1].Value;
        Assert.StartsWith("SR-", ticket);
        var local = Assert.Single(Directory.GetFiles(Path.Combine(SelriZoPaths.Root, "support"), "selrizo-support-*.zip"));
        var sent = Assert.Single(Directory.GetFiles(api.BundleDirectory, ticket + "-*.zip"));
        Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(sent));
        var details = File.ReadAllText(Path.Combine(api.BundleDirectory, ticket + ".json"));
        Assert.Contains("Flatten All did not reach Sim102.", details);

        using var zip = ZipFile.OpenRead(sent);
        Assert.Null(zip.GetEntry("config/agreement.json"));
        Assert.NotNull(zip.GetEntry("manifest.txt"));
        var log = ReadEntry(zip, "logs/nt8-copier.log");
        Assert.DoesNotContain(key, log);
        Assert.DoesNotContain("trader@example.com", log);
        // The key is replaced by its LicenseKeyMask.Mask form and the email is removed. Other log
        // lines pass through unchanged.
        Assert.Contains(LicenseKeyMask.Mask(key), log);
        Assert.Contains("COPY Sim101 -> Sim102 ok", log);
        var config = ReadEntry(zip, "config/nt8-config.json");
        // Serializing the profile path and trimming the quotes gives the path as escaped inside
        // JSON (on Windows, each backslash doubled), which is how it appears in the config. It
        // must be replaced by %USERPROFILE%.
        Assert.DoesNotContain(JsonSerializer.Serialize(profile).Trim('"'), config);
        Assert.Contains("%USERPROFILE%", config);
    }

    private static string ReadEntry(ZipArchive zip, string name)
    {
        // GetEntry gives null for a missing entry, so a missing file errors here with
        // NullReferenceException instead of failing an assertion.
        using var reader = new StreamReader(zip.GetEntry(name)!.Open());
        return reader.ReadToEnd();
    }

    [Fact]
    public async Task Logs_ViewModelListsKnownAndOtherLogsAndTailsTheSelectedOne()
    {
        TestHome.Use();
        Directory.CreateDirectory(SelriZoPaths.LogDirectory);
        File.WriteAllLines(AppLog.LogPath, Enumerable.Range(1, 600).Select(i => "app line " + i));
        var longLine = new string('x', 2000);
        var nt8LogPath = SelriZoPaths.DailyLogPath(SelriZoPaths.Nt8LogPath); // as the add-on writes it
        // Each line is "nt8 line NNN " (13 characters) plus 2000 x's, about 2014 bytes with its
        // newline. So 300 lines come to about 604,000 bytes, more than the 524,288-byte tail.
        File.WriteAllLines(nt8LogPath, Enumerable.Range(1, 300).Select(i => $"nt8 line {i:D3} {longLine}"));
        File.WriteAllText(Path.Combine(SelriZoPaths.LogDirectory, "installer.log"), "installed\n");

        var logs = new LogsViewModel();
        // LogsViewModel loads in the background; the loop waits up to about 10 seconds for
        // LastRefreshText to begin with "Last refresh".
        for (var i = 0; i < 100 && !logs.LastRefreshText.StartsWith("Last refresh", StringComparison.Ordinal); i++)
            await Task.Delay(100);

        // Known logs come first in a fixed order, including the crash, bootstrap and Quantower
        // logs that this test never wrote. installer.log, an extra file in the log folder, follows
        // them.
        Assert.Equal(
            new[] { Path.GetFileName(AppLog.LogPath), Path.GetFileName(AppLog.CrashPath), Path.GetFileName(nt8LogPath), "nt8-bootstrap.log", "quantower-copier.log", "installer.log" },
            logs.Logs.Select(l => l.Name));
        Assert.Equal("Missing", logs.Logs[1].Status);
        Assert.Same(logs.Logs[0], logs.SelectedLog);
        var appTail = logs.SelectedLogContent.Split(Environment.NewLine);
        Assert.Equal(500, appTail.Length);
        Assert.Equal("app line 101", appTail[0]);
        Assert.Equal("app line 600", appTail[^1]);

        // 512 KB of long lines: the tail starts at a whole line.
        var nt8Tail = logs.Logs[2].Content.Split(Environment.NewLine);
        // 524,288 bytes hold about 260 lines of 2014 or 2015 bytes, so the range 200 to 262 allows
        // for newline size and where the cut falls. Every line must match in full, so a partial
        // line at the cut must have been dropped.
        Assert.InRange(nt8Tail.Length, 200, 262);
        Assert.All(nt8Tail, line => Assert.Matches(@"^nt8 line \d{3} x{2000}$", line));
        Assert.StartsWith("nt8 line 300 ", nt8Tail[^1]);
    }

    [Fact]
    public async Task Status_AddOnStatusAlertAndAckFiles_BecomeDashboardRows()
    {
        TestHome.Use();
        Directory.CreateDirectory(SelriZoPaths.StatusDirectory);
        var now = DateTime.UtcNow.Ticks;
        // The NT8 snapshot is stamped now and names Sim101 as leader. Sim102 is a disabled
        // follower with an Alert risk status.
        File.WriteAllText(SelriZoPaths.Nt8StatusPath, ControlCenterSimpleJson.SerializeStatus(new RuntimeStatusSnapshot
        {
            Runtime = "NT8", TimestampUtcTicks = now, IsRunning = true, LeaderPlatform = BridgeLeaderPlatform.NT8, LeaderAccount = "Sim101",
            Accounts =
            {
                new AccountRuntimeStatus
                {
                    Platform = "NT8", AccountID = "Sim101", DisplayName = "Leader", NetLiquidation = 50125.5, DailyPnl = 125.5,
                    Positions = { new PositionRuntimeStatus { Instrument = "ES 03-27", Side = "Long", Quantity = 2, AveragePrice = 6010.25, UnrealizedPnl = 87.5 } },
                    Orders = { new OrderRuntimeStatus { OrderID = "o-1", Instrument = "ES 03-27", Side = "Sell", Quantity = 2, OrderType = "Limit", State = "Working", LimitPrice = 6030 } }
                },
                new AccountRuntimeStatus { Platform = "NT8", AccountID = "Sim102", IsConfiguredFollower = true, IsDisabled = true, DisableReason = "Daily loss hit", RiskStatus = "Alert" }
            }
        }));
        // The Quantower snapshot is one minute old and says IsRunning true, yet the service must
        // report it stale and not running.
        File.WriteAllText(SelriZoPaths.QuantowerStatusPath, ControlCenterSimpleJson.SerializeStatus(new RuntimeStatusSnapshot
        {
            Runtime = "Quantower", TimestampUtcTicks = now - TimeSpan.FromMinutes(1).Ticks, IsRunning = true,
            Accounts = { new AccountRuntimeStatus { Platform = "Quantower", AccountID = "QT-7" } }
        }));
        // The two alerts are 10,000,000 ticks (1 second) apart. a-old sets no Source, yet its row
        // must show NT8.
        File.WriteAllText(SelriZoPaths.Nt8AlertsPath, ControlCenterSimpleJson.SerializeAlertSnapshot(new BridgeAlertSnapshot
        {
            Alerts =
            {
                new BridgeAlert { AlertId = "a-new", TimestampUtcTicks = now, Severity = BridgeAlertSeverity.Critical, Source = "NT8", AccountID = "Sim102", Code = "DAILY_LOSS", Message = "Daily loss hit" },
                new BridgeAlert { AlertId = "a-old", TimestampUtcTicks = now - 10_000_000, AccountID = "Sim102", Instrument = "ES 03-27", Code = "POSITION_MISMATCH", Message = "leader=2 actual=1" }
            }
        }));
        // c-1 has two acknowledgements, Accepted and then Completed 1000 ticks later. Only the
        // later one becomes a row. c-0 is 2 seconds older.
        File.WriteAllText(SelriZoPaths.Nt8CommandAckPath, ControlCenterSimpleJson.SerializeCommandAckSnapshot(new ControlCommandAckSnapshot
        {
            Acknowledgements =
            {
                new ControlCommandAck { CommandId = "c-1", AcknowledgedUtcTicks = now, Platform = ControlPlatform.NT8, Action = ControlCommandAction.FlattenAccount, AccountID = "Sim102", Status = ControlCommandAckStatus.Completed },
                new ControlCommandAck { CommandId = "c-1", AcknowledgedUtcTicks = now - 1000, Platform = ControlPlatform.NT8, Action = ControlCommandAction.FlattenAccount, AccountID = "Sim102", Status = ControlCommandAckStatus.Accepted },
                new ControlCommandAck { CommandId = "c-0", AcknowledgedUtcTicks = now - 20_000_000, Platform = ControlPlatform.NT8, Action = ControlCommandAction.ReloadConfig, Status = ControlCommandAckStatus.Expired }
            }
        }));

        var status = new StatusService();
        var updated = new TaskCompletionSource();
        status.OnStatusUpdated += () => updated.TrySetResult();
        // Waits for the first OnStatusUpdated; WaitAsync throws TimeoutException after 10 seconds.
        await updated.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.True(status.Nt8Status.IsRunning);
        Assert.False(status.Nt8Status.IsStale);
        Assert.Equal(new[] { "Sim101", "Sim102" }, status.Nt8Status.Accounts.Select(a => a.AccountID));
        var leader = status.Nt8Status.Accounts[0];
        Assert.True(leader.IsLeader);
        // Positions and Orders on an account row are counts, 1 and 1 here.
        Assert.Equal((50125.5, 125.5, 1, 1), (leader.NetLiquidation, leader.DailyPnl, leader.Positions, leader.Orders));
        var follower = status.Nt8Status.Accounts[1];
        Assert.True(follower.IsFollower && follower.Disabled);
        Assert.Equal("Daily loss hit", follower.RiskReason);
        var position = Assert.Single(status.Nt8Status.Positions);
        Assert.Equal(("NT8", "Sim101", "ES 03-27", "Long", 2.0, 87.5), (position.Platform, position.AccountID, position.Instrument, position.Side, position.Quantity, position.UnrealizedPnl));
        var order = Assert.Single(status.Nt8Status.Orders);
        Assert.Equal(("Sim101", "o-1", "Limit", "Working", 6030.0), (order.AccountID, order.OrderID, order.Type, order.State, order.LimitPrice));

        Assert.True(status.QuantowerStatus.IsStale);
        Assert.False(status.QuantowerStatus.IsRunning);
        Assert.Equal("QT-7", Assert.Single(status.QuantowerStatus.Accounts).AccountID);

        // Alerts and command acknowledgements both come out newest first.
        Assert.Equal(new[] { "a-new", "a-old" }, status.Alerts.Select(a => a.AlertId));
        Assert.Equal(("Critical", "NT8", "DAILY_LOSS"), (status.Alerts[0].Severity, status.Alerts[0].Source, status.Alerts[0].Code));
        Assert.Equal(("NT8", "ES 03-27", "POSITION_MISMATCH"), (status.Alerts[1].Source, status.Alerts[1].Instrument, status.Alerts[1].Code));
        // Alert times are shown in local time, formatted yyyy-MM-dd HH:mm:ss.
        Assert.Equal(new DateTime(now, DateTimeKind.Utc).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), status.Alerts[0].Time);

        Assert.Equal(new[] { "c-1|Completed", "c-0|Expired" }, status.CommandAcks.Select(a => a.CommandId + "|" + a.Status));
        Assert.Equal(("FlattenAccount", "Sim102", "NT8"), (status.CommandAcks[0].Action, status.CommandAcks[0].AccountID, status.CommandAcks[0].Platform));
    }

    [Fact]
    public void UpdateUrlPolicy_OpensOnlyHttpsInstallerUrlsOnTrustedHosts()
    {
        const string api = "https://vendor.example/";

        // An https URL on a subdomain of the API host is accepted unchanged. A path starting with
        // / is resolved against the API base, whatever its host.
        Assert.True(UpdateUrlPolicy.TryResolve("https://downloads.vendor.example/SelriZo-1.62.exe", api, out var subdomain));
        Assert.Equal("https://downloads.vendor.example/SelriZo-1.62.exe", subdomain);
        Assert.True(UpdateUrlPolicy.TryResolve("/downloads/SelriZo-1.62.exe", "https://staging.example.net/", out var relative));
        Assert.Equal("https://staging.example.net/downloads/SelriZo-1.62.exe", relative);
        // Blank input is not refused: TryResolve returns true and yields FallbackUrl.
        Assert.True(UpdateUrlPolicy.TryResolve("  ", api, out var empty));
        Assert.Equal(UpdateUrlPolicy.FallbackUrl, empty);

        // Refused cases: plain http, a userinfo part that puts another host after @, a different
        // host, a host that only begins with the API host's name, a file URL, a protocol-relative
        // URL, and text that is no URL. Each still yields FallbackUrl.
        foreach (var refused in new[]
                 {
                     "http://vendor.example/SelriZo.exe", "https://vendor.example@evil.example/SelriZo.exe",
                     "https://evil.example/SelriZo.exe", "https://vendor.example.evil.example/x.exe",
                     "file:///C:/Windows/System32/calc.exe", "//evil.example/x.exe", "not a url"
                 })
        {
            Assert.False(UpdateUrlPolicy.TryResolve(refused, api, out var fallback), refused);
            Assert.Equal(UpdateUrlPolicy.FallbackUrl, fallback);
        }

        // A plain-http API base is never trusted for its host.
        Assert.False(UpdateUrlPolicy.TryResolve("/downloads/x.exe", "http://127.0.0.1:5080/", out _));
    }

    [Fact]
    public async Task UpdateCheck_ServerVersionNotNewer_IsUpToDateAndOpensNoDialog()
    {
        TestHome.Use();
        var manifest = Path.Combine(VendorApiStandIn.Server.Folder, VendorApiServer.VersionPath);
        Directory.CreateDirectory(Path.GetDirectoryName(manifest)!);
        // The manifest's latest version, 1.60, is below the running 1.61, so the check must log
        // up-to-date.
        File.WriteAllText(manifest, """{"latestVersion":"1.60","releases":[{"version":"1.60","installerUrl":"https://vendor.example/downloads/SelriZoSetup.exe","releaseNotes":"Fixes."}]}""");

        // The first argument is null!, which the up-to-date path must never touch.
        await new UpdateService().CheckForUpdatesAsync(null!, false);

        Assert.Contains("[UpdateService] Application is up-to-date. Current: 1.61, Latest: 1.60", File.ReadAllText(AppLog.LogPath));
    }

    [Fact]
    public void SelriZoVersion_ComparesDecimalAndDottedVersions()
    {
        // A leading v is ignored. Two-part versions compare as decimals, so 1.7 beats 1.61 because
        // 1.70 > 1.61. Three-part versions compare each part as an integer, so 1.6.10 beats 1.6.9
        // because 10 > 9.
        Assert.True(SelriZoVersion.IsNewer("1.62", "1.61"));
        Assert.True(SelriZoVersion.IsNewer("v1.7", "1.61"));
        Assert.False(SelriZoVersion.IsNewer("1.61", "v1.61"));
        Assert.False(SelriZoVersion.IsNewer("1.60", "1.61"));
        Assert.True(SelriZoVersion.IsNewer("1.6.10", "1.6.9"));
        Assert.True(SelriZoVersion.IsNewer("2.0.0", "1.61"));
        // TryCompare fails on text with no number in it, and IsNewer gives false for an empty
        // candidate.
        Assert.False(SelriZoVersion.TryCompare("latest", "1.61", out _));
        Assert.False(SelriZoVersion.IsNewer("", "1.61"));
    }
}
