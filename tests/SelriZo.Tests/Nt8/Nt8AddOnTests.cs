/*
 * Drives the NinjaTrader add-on end to end through Nt8Host, with one test per job. Each test
 * writes a config and takes the add-on through its start states. It then acts as NinjaTrader, the
 * Control Center or Quantower, and checks the audit log, status, alerts, acknowledgement and
 * journal files and the pipe lines the add-on produces. Where the licence gate stops a copy, the
 * tests call the add-on's private copy methods by reflection instead. The add-on works on timers
 * and background threads, so most checks poll through Until for a log line or file state rather
 * than reading once.
 */
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Reflection;
using System.Text.RegularExpressions;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript.AddOns;
using SelriZo.Shared;
using Xunit;
using CbiAction = NinjaTrader.Cbi.OrderAction;
using static SelriZo.Tests.Nt8.Nt8Host;

namespace SelriZo.Tests.Nt8;

/// <summary>One test per job of the NT8 add-on, driven as NinjaTrader drives it (see Nt8Host).</summary>
public class Nt8AddOnTests
{
    /// <summary>
    /// A single follower entry in the app's quoting style; Nt8Host turns the single quotes into
    /// double quotes before writing.
    /// </summary>
    private const string Sim102 = "{'AccountID':'Sim102','Enabled':true,'Multiplier':1}";

    /// <summary>
    /// The settings text is spliced in after LeaderAccount, so it must start with a comma;
    /// followers is a comma-separated list of entries like Sim102.
    /// </summary>
    private static string Config(string settings = "", string followers = Sim102) =>
        "{'Enabled':true,'LeaderPlatform':'NT8','LeaderAccount':'Sim101'" + settings + ",'Followers':[" + followers + "]}";

    [Fact]
    public void J0_StartAndStop_SubscribesVisibleAccountsOnceAndDetachesOnTerminated()
    {
        using var host = new Nt8Host(Config());
        host.Start();

        // Nt8Host registers three accounts, hence accounts=3; the start is logged at Configure,
        // and the single-match check shows that entering Active does not start the runtime a
        // second time.
        host.Until(() => host.AuditLog.Contains("RUNTIME_STARTED state=Configure accounts=3 visibleAccounts=3"), "runtime start");
        Assert.Contains("ACCOUNT_SUBSCRIBED Sim102", host.AuditLog);
        Assert.Single(Regex.Matches(host.AuditLog, "RUNTIME_STARTED"));
        Assert.Contains("BOOTSTRAP state=Configure", ReadOrEmpty(SelriZoPaths.Nt8BootstrapLogPath));

        host.Stop();
        // After Terminated, a leader fill must not reach the add-on: the sleep gives any handler
        // time to log, and the missing LEADER_EXEC shows the account subscriptions were removed.
        Place("Sim101", CbiAction.Buy, 1, "CL 03-27");
        Thread.Sleep(300);

        Assert.Contains("| STOP", host.AuditLog);
        Assert.DoesNotContain("LEADER_EXEC", host.AuditLog);
    }

    [Fact]
    public void J0_StartAndStop_AStartRetriedAfterAFailureLeavesNoTimerRunningAfterTerminated()
    {
        using var host = new Nt8Host(Config(",'StatusOutputPath':'{root}/blocked/nt8-status.json'"));
        var statusPath = Path.Combine(host.Root, "blocked", "nt8-status.json");
        Directory.CreateDirectory(statusPath); // a folder stands where the status file goes: Configure's and Active's starts fail
        host.Start();
        // Configure and Active each try a start and fail on the blocked path, so waiting for two
        // errors means both attempts were made before stopping.
        host.Until(() => Regex.Matches(host.AuditLog, "RUNTIME_START_ERROR").Count == 2, "two failed starts");

        host.Stop();
        Thread.Sleep(500); // lets a tick under way finish retrying its write
        // Removing the folder makes the status path writable again; the 2.5 s that follow give any
        // surviving timer time to write there, so a missing file shows every timer ended with
        // Terminated.
        Directory.Delete(statusPath);
        Thread.Sleep(2500);

        Assert.False(File.Exists(statusPath), "a control tick wrote the status file after Terminated");
    }

    [Fact]
    public void J1_Config_AppWrittenFileIsReadWithDefaults()
    {
        // Multiplier 0 and an entry with an empty AccountID are included: the START line below
        // counts one follower, so the account-less entry is dropped.
        using var host = new Nt8Host(@"{
  'Enabled': true,
  'LeaderPlatform': 'NT8',
  'LeaderAccount': 'Sim101',
  'DisplayCurrency': 'USD',
  'Followers': [
    {
      'AccountID': 'Sim102',
      'Enabled': true,
      'Multiplier': 0,
      'DailyMaxLoss': 500,
      'ContractLimit': 4,
      'MaxOpenContracts': 6,
      'NearLimitAction': 'WarnOnly',
      'EmergencySlEnabled': false
    },
    {
      'AccountID': '',
      'Enabled': true
    }
  ]
}");
        host.Start();

        host.Until(() => host.AuditLog.Contains("START enabled leaderPlatform=NT8 leader=Sim101 followers=1"), "config start");
        host.Until(() => Json(SelriZoPaths.Nt8StatusPath) != null, "status file");
        var follower = Json(SelriZoPaths.Nt8StatusPath)!.RootElement.GetProperty("Accounts").EnumerateArray()
            .Single(a => a.GetProperty("AccountID").GetString() == "Sim102");
        Assert.True(follower.GetProperty("IsConfiguredFollower").GetBoolean());
        Assert.Equal(500, follower.GetProperty("DailyMaxLoss").GetDouble());
        // The status reports 6, the MaxOpenContracts value, rather than the ContractLimit 4
        // written in the file.
        Assert.Equal(6, follower.GetProperty("ContractLimit").GetDouble());
        Assert.Equal("WarnOnly", follower.GetProperty("NearLimitAction").GetString());
        // HardLimitAction, DailyLossResetTime and AutoDisableNearLimit are absent from the file,
        // so these checks see the values the reader fills in.
        Assert.Equal("FlattenAndDisable", follower.GetProperty("HardLimitAction").GetString());
        Assert.Equal("17:00", follower.GetProperty("DailyLossResetTime").GetString());
        Assert.True(follower.GetProperty("AutoDisableNearLimit").GetBoolean());
    }

    [Fact]
    public void J2_CopyLeaderOrder_SubmitModifyCancelWithMultiplierAndMiniMicroSplit()
    {
        using var host = new Nt8Host(Config(followers: "{'AccountID':'Sim102','Enabled':true,'Multiplier':1.5},{'AccountID':'Sim103','Enabled':true,'Multiplier':2}"));
        host.Start();
        var leader = Place("Sim101", CbiAction.Buy, 3, "ES 03-27", OrderType.Limit, 4990);
        // The add-on's own copy stops at the licence gate, so the test waits for that block and
        // then runs CopySubmit itself.
        host.Until(() => host.AuditLog.Contains("LICENSE_BLOCK context=nt8_leader_submit"), "the licence gate");

        host.CopySubmit(leader);

        // Sim102's multiplier 1.5 on 3 ES gives 4.5: four ES and the half made up as 5 MES, MES
        // being registered at a tenth of ES's 50. Sim103's multiplier 2 gives 6 ES.
        Assert.Equal(new[] { "ES 03-27 x4 @4990", "MES 03-27 x5 @4990" }, Describe("Sim102"));
        Assert.Equal(new[] { "ES 03-27 x6 @4990" }, Describe("Sim103"));

        Change(leader, 5, 4985);
        // Raising the leader to 5 gives 7.5 for Sim102, i.e. 7 ES plus 5 MES, and 10 for Sim103;
        // every leg takes the new limit 4985.
        host.Until(() => Describe("Sim102").SequenceEqual(new[] { "ES 03-27 x7 @4985", "MES 03-27 x5 @4985" }), "modified follower legs");
        Assert.Equal(new[] { "ES 03-27 x10 @4985" }, Describe("Sim103"));

        Cancel(leader);
        host.Until(() => Working("Sim102").Length == 0 && Working("Sim103").Length == 0, "cancelled copies");
    }

    [Fact]
    public void J3_BridgeToQuantower_SendsHeartbeatsStateSyncAndCancels()
    {
        using var host = new Nt8Host(Config());
        // The Quantower end is listening before Start, so the bridge finds it when it begins
        // sending.
        host.ListenAsQuantower();
        host.Start();

        Place("Sim101", CbiAction.Buy, 2, "ES 03-27");
        var working = Place("Sim101", CbiAction.Sell, 2, "ES 03-27", OrderType.Limit, 5020);
        Cancel(working);

        // HEARTBEAT carries the leader's position size, 2 after the market buy; the STATE_SYNC
        // line below reports it as a BUY of 2.
        host.Until(() => host.QuantowerReceived.Any(m => m.Action == SelriZo.Shared.OrderAction.CANCEL) &&
            host.QuantowerReceived.Any(m => m.Action == SelriZo.Shared.OrderAction.HEARTBEAT && m.PositionSizeSync == 2), "CANCEL and HEARTBEAT lines");
        var sync = host.QuantowerReceived.First(m => m.Action == SelriZo.Shared.OrderAction.STATE_SYNC);
        Assert.Equal(("ES 03-27", "BUY", 2d), (sync.Instrument, sync.Side, sync.PositionSizeSync));
        var cancel = host.QuantowerReceived.First(m => m.Action == SelriZo.Shared.OrderAction.CANCEL);
        // The CANCEL line carries the cancelled working order's own id, side, quantity and limit
        // price.
        Assert.Equal((working.Id.ToString(), "SELL", 2d, 5020d), (cancel.LeaderOrderID, cancel.Side, cancel.Quantity, cancel.LimitPrice));
    }

    [Fact]
    public async Task J3_BridgeToQuantower_ResendsTheMessageWhoseWriteFailedWhenQuantowerLeft()
    {
        using var host = new Nt8Host(Config());
        host.Start();
        var pipeName = "SelriZoBridge" + Guid.NewGuid().ToString("N");
        var queue = new ConcurrentQueue<TradeMessage>();
        using var stop = new CancellationTokenSource();
        // BridgePipeLoop is invoked directly with its own pipe name and queue, so the test owns
        // both ends and decides what is queued, apart from the pipe other tests use.
        var loop = typeof(QuantowerSelriZoNt8AccountCopier).GetMethod("BridgePipeLoop", BindingFlags.Instance | BindingFlags.NonPublic,
            new[] { typeof(CancellationToken), typeof(string), typeof(ConcurrentQueue<TradeMessage>) })!;
        var worker = Task.Run(() => loop.Invoke(host.AddOn, new object[] { stop.Token, pipeName, queue }));

        // Quantower connects and leaves; the next message is written to the closed pipe.
        using (var first = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            first.WaitForConnection();
        // Only one server instance is allowed per name, and the first has been disposed, so this
        // second one is where the loop must reconnect; m1 is queued only after the first client
        // left.
        using var second = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        queue.Enqueue(new TradeMessage { MessageID = "m1", Action = SelriZo.Shared.OrderAction.SUBMIT, LeaderOrderID = "L1", Instrument = "ES 03-27", Side = "BUY", Quantity = 1, TimestampTicks = DateTime.UtcNow.Ticks });

        await second.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var line = await new StreamReader(second).ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(5));
        // Receiving m1 on the second connection shows the message whose write failed was kept and
        // sent again.
        Assert.Equal("m1", TradeMessageJson.Deserialize(line!).MessageID);
        stop.Cancel();
        // Cancelling the token ends the loop; the bounded wait fails the test if the loop ignores
        // cancellation.
        await worker.WaitAsync(TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void J4_QuantowerLeader_ReversePipeMessagesReachFollowers()
    {
        // Quantower leads, so no NT8 leader account is named and leader orders come in on the
        // reverse pipe.
        using var host = new Nt8Host("{'Enabled':true,'LeaderPlatform':'Quantower','LeaderAccount':'','Followers':[{'AccountID':'Sim102','Enabled':true,'Multiplier':2}]}");
        host.Start();
        var submit = new TradeMessage { Action = SelriZo.Shared.OrderAction.SUBMIT, LeaderOrderID = "QT-1", Instrument = "ESH7", Side = "BUY", Quantity = 1, OrderType = TargetOrderType.LIMIT, LimitPrice = 4990 };
        host.CopyExternalSubmit(submit, "Sim102");
        // Quantower's ESH7 is mapped to ES 03-27, and its quantity of 1 is doubled by the
        // multiplier 2.
        Assert.Equal(new[] { "ES 03-27 x2 @4990" }, Describe("Sim102"));

        // Later messages with the same LeaderOrderID QT-1 find the copy: MODIFY moves its limit to
        // 4980, and the CANCEL below removes it.
        host.SendAsQuantower(new TradeMessage { Action = SelriZo.Shared.OrderAction.MODIFY, LeaderOrderID = "QT-1", Instrument = "ESH7", Side = "BUY", Quantity = 1, OrderType = TargetOrderType.LIMIT, LimitPrice = 4980 });
        host.Until(() => Describe("Sim102").SequenceEqual(new[] { "ES 03-27 x2 @4980" }), "modified copy");

        host.SendAsQuantower(new TradeMessage { Action = SelriZo.Shared.OrderAction.CANCEL, LeaderOrderID = "QT-1", Instrument = "ESH7", Side = "BUY" });
        host.Until(() => Working("Sim102").Length == 0, "cancelled copy");
    }

    [Fact]
    public void J5_LeaderFlatCleanup_FlattensFollowersWhenLeaderGoesFlat()
    {
        // A 300 ms grace keeps the wait short before a flat leader's followers are cleaned up.
        using var host = new Nt8Host(Config(",'LeaderFlatCleanupGraceMs':300"));
        host.Start();
        // The leader is flat when the runtime starts, so one cleanup runs straight away.
        host.Until(() => host.AuditLog.Contains("LEADER_FLAT_CLEANUP leader=Sim101"), "cleanup of the flat leader at start");

        Place("Sim101", CbiAction.Buy, 1, "CL 03-27");
        Place("Sim102", CbiAction.Buy, 2, "CL 03-27");
        // The follower's 2 against a leader long 1 is a mismatch awaiting a decision; the next
        // assert shows the control tick leaves it uncorrected.
        host.Until(() => host.AuditLog.Contains("MISMATCH_DECISION account=Sim102 instrument=CL 03-27 leader=1 actual=2"), "a control tick seeing the leader long");
        Assert.Equal(2, Position("Sim102", "CL 03-27"));
        // Selling the leader's 1 makes it flat again; after the grace a second cleanup flattens
        // Sim102, and FLATTEN appears in the log.
        Place("Sim101", CbiAction.Sell, 1, "CL 03-27");

        host.Until(() => Position("Sim102", "CL 03-27") == 0, "follower flattened");
        Assert.Equal(2, Regex.Matches(host.AuditLog, "LEADER_FLAT_CLEANUP leader=Sim101").Count);
        Assert.Contains("\"Action\":\"FLATTEN\"", host.AuditLog);
    }

    [Fact]
    public void J6_RiskLimit_DailyLossLocksAndFlattensFollower()
    {
        // Leader-flat cleanup is off, so only the DailyMaxLoss of 200 can flatten the follower.
        using var host = new Nt8Host(Config(",'CleanupFollowersWhenLeaderFlat':false", "{'AccountID':'Sim102','Enabled':true,'Multiplier':1,'DailyMaxLoss':200}"));
        host.Start();
        Place("Sim102", CbiAction.Buy, 1, "ES 03-27");
        // The price moves only after the baseline is logged, so the loss is measured from realized
        // 0 and net liquidation 100000.
        host.Until(() => host.AuditLog.Contains("RISK_BASELINE follower=Sim102 realized=0.00 netLiq=100000.00"), "risk baseline");

        // A 10-point drop on 1 ES at 50 per point is a loss of 500, over the 200 limit; the
        // realized -500 after the flatten confirms it.
        Instrument("ES 03-27").Price = 4990;

        host.Until(() => Position("Sim102", "ES 03-27") == 0, "follower flattened");
        Assert.Contains("RISK_ALERT code=DAILY_LOSS_BREACH follower=Sim102", host.AuditLog);
        Assert.Equal(-500, Account("Sim102").GetAccountItem(AccountItem.RealizedProfitLoss, Currency.UsDollar).Value);
        host.Until(() => Json(SelriZoPaths.Nt8StatusPath)!.RootElement.GetProperty("Accounts").EnumerateArray()
            .Any(a => a.GetProperty("AccountID").GetString() == "Sim102" && a.GetProperty("IsDisabled").GetBoolean()), "locked in status");
    }

    [Fact]
    public void J6_RiskLimit_AJournalThatCannotBeReadIsAuditedWhenTheDailyTradesAreCounted()
    {
        using var host = new Nt8Host(Config(followers: "{'AccountID':'Sim102','Enabled':true,'Multiplier':1,'MaxDailyTrades':3}"));
        // The month's executions journal is held open with FileShare.None through the whole start,
        // so the add-on's read for MaxDailyTrades fails and must be audited.
        Directory.CreateDirectory(SelriZoPaths.JournalDirectory);
        var journal = Path.Combine(SelriZoPaths.JournalDirectory, "executions-" + DateTime.Now.ToString("yyyy-MM") + ".jsonl");
        using (new FileStream(journal, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
        {
            host.Start();
            host.Until(() => host.AuditLog.Contains("RISK_BASELINE follower=Sim102"), "risk baseline");
        }

        Assert.Contains("RISK_TRADE_COUNT_ERROR follower=Sim102", host.AuditLog);
    }

    [Fact]
    public void J7_Mismatch_RaisesAlertAndSynchronizeMismatchFixesIt()
    {
        using var host = new Nt8Host(Config(followers: "{'AccountID':'Sim102','Enabled':true,'Multiplier':2}"));
        host.Start();
        // With multiplier 2, the leader's buy of 1 sets the follower's target at 2, but the
        // follower stays flat until someone decides on the mismatch.
        Place("Sim101", CbiAction.Buy, 1, "CL 03-27");

        host.Until(() => host.Alerts().Any(a => a.GetProperty("Code").GetString() == "PENDING_MISMATCH_DECISION" && a.GetProperty("Instrument").GetString() == "CL 03-27"), "mismatch alert");
        Assert.Equal(0, Position("Sim102", "CL 03-27"));

        // SynchronizeMismatch is that decision: it brings Sim102 to 2, removes the alert and is
        // acknowledged as Completed.
        host.Command("sync", ControlCommandAction.SynchronizeMismatch, "Sim102", "CL 03-27");

        host.Until(() => Position("Sim102", "CL 03-27") == 2, "synchronized follower");
        host.Until(() => host.Alerts().Length == 0, "alert removed");
        Assert.Equal("Completed", host.AckStatus("sync"));
    }

    [Fact]
    public void J8_ControlCommands_ActAndAreAcknowledged()
    {
        // Leader-flat cleanup is off, so the follower positions placed below change only through
        // the commands.
        using var host = new Nt8Host(Config(",'CleanupFollowersWhenLeaderFlat':false", Sim102 + ",{'AccountID':'Sim103','Enabled':true,'Multiplier':1}"));
        host.Start();
        foreach (var account in new[] { "Sim101", "Sim102", "Sim103" })
        {
            Place(account, CbiAction.Buy, 1, "CL 03-27");
            // Each account gets a filled long 1 and a buy limit at 60, below CL's 70, which stays
            // working.
            Place(account, CbiAction.Buy, 1, "CL 03-27", OrderType.Limit, 60);
        }

        // 01 cancels Sim102's order and keeps its position. 02 flattens Sim103 and cancels its
        // orders. 03 targets the leader and is skipped. 04 unlocks an account with no lock state.
        // 05 clears alerts. 06 is two minutes old, so it expires instead of running. 07 reloads
        // the config, giving a second CONFIG loaded.
        host.Command("01", ControlCommandAction.CancelAccountOrders, "Sim102");
        host.Command("02", ControlCommandAction.FlattenAccount, "Sim103");
        host.Command("03", ControlCommandAction.FlattenAccount, "Sim101");
        host.Command("04", ControlCommandAction.UnlockAccount, "Sim102");
        host.Command("05", ControlCommandAction.ClearAlerts, "");
        host.Command("06", ControlCommandAction.FlattenAccount, "Sim102", createdUtcTicks: DateTime.UtcNow.AddMinutes(-2).Ticks);
        host.Command("07", ControlCommandAction.ReloadConfig, "");

        // Every command is acknowledged, 06 as Expired and the rest as Completed; all seven files
        // are then found moved to processed.
        host.Until(() => new[] { "01", "02", "03", "04", "05", "07" }.All(id => host.AckStatus(id) == "Completed") && host.AckStatus("06") == "Expired", "acknowledgements");
        host.Until(() => Position("Sim103", "CL 03-27") == 0 && Working("Sim103").Length == 0 && Working("Sim102").Length == 0, "follower commands");
        Assert.Equal((1, 1), (Position("Sim101", "CL 03-27"), Working("Sim101").Length));
        Assert.Equal(1, Position("Sim102", "CL 03-27"));
        Assert.Equal(7, Directory.GetFiles(Path.Combine(SelriZoPaths.Nt8CommandDirectory, "processed")).Length);
        Assert.Contains("SKIP_LEADER_FLATTEN account=Sim101", host.AuditLog);
        Assert.Contains("ACCOUNT_UNLOCK_REQUEST no_state account=Sim102", host.AuditLog);
        Assert.Contains("ALERTS_CLEARED", host.AuditLog);
        Assert.Equal(2, Regex.Matches(host.AuditLog, "CONFIG loaded").Count);

        // Unlike FlattenAccount on Sim101, CancelAllOrders and FlattenAll reach the leader too:
        // Sim101 ends flat with no working order.
        host.Command("08", ControlCommandAction.CancelAllOrders, "");
        host.Command("09", ControlCommandAction.FlattenAll, "");

        host.Until(() => new[] { "Sim101", "Sim102", "Sim103" }.All(a => Position(a, "CL 03-27") == 0 && Working(a).Length == 0), "everything flat");
        Assert.Equal(("Completed", "Completed"), (host.AckStatus("08"), host.AckStatus("09")));
    }

    [Fact]
    public void J9_HeartbeatGate_CopiesOnlyWhileControlCenterIsActive()
    {
        // With no heartbeat file, the leader's order must not reach the copy path, which the
        // missing LICENSE_BLOCK after 1.5 s shows.
        using var host = new Nt8Host(Config(), heartbeat: false);
        host.Start();
        Place("Sim101", CbiAction.Buy, 1, "ES 03-27", OrderType.Limit, 4990);
        Thread.Sleep(1500);
        Assert.DoesNotContain("LICENSE_BLOCK", host.AuditLog);

        // Once heartbeats arrive, the add-on logs Active and the next leader order reaches the
        // licence gate.
        host.StartHeartbeat();
        host.Until(() => host.AuditLog.Contains("CONTROL_CENTER_STATUS: Active"), "active Control Center");
        Place("Sim101", CbiAction.Buy, 1, "ES 03-27", OrderType.Limit, 4990);
        host.Until(() => host.AuditLog.Contains("LICENSE_BLOCK context=nt8_leader_submit"), "copy path reached");

        // One heartbeat with IsActive false suspends copying, with the Control Center named as the
        // reason.
        host.StopHeartbeat(writeInactive: true);
        host.Until(() => host.AuditLog.Contains("Inactive. Copying is suspended. (Reason: Copying stopped by Control Center)"), "stopped Control Center");
    }

    [Fact]
    public void J10_StatusFile_ShowsAccountsValuesPositionsAndOrders()
    {
        using var host = new Nt8Host(Config());
        host.Start();
        Place("Sim101", CbiAction.Buy, 2, "ES 03-27");
        // ES filled at 5000 and now at 5010 on 2 contracts gives 1000 open profit. CL bought at 70
        // and now at 70.5, at 1000 per point, gives 500. Net liquidation is therefore 100000 +
        // 1500.
        Instrument("ES 03-27").Price = 5010;
        Place("Sim101", CbiAction.Buy, 1, "CL 03-27");
        Instrument("CL 03-27").Price = 70.5;
        Place("Sim101", CbiAction.Sell, 1, "ES 03-27", OrderType.Limit, 5020);

        // The wait is for the leader's working sell limit, the last of the changes, to show in the
        // status.
        host.Until(() => Json(SelriZoPaths.Nt8StatusPath)!.RootElement.GetProperty("Accounts")[0].GetProperty("Orders").GetArrayLength() == 1, "status with the order");
        var status = Json(SelriZoPaths.Nt8StatusPath)!.RootElement;
        Assert.Equal(("NT8", true, "Sim101"), (status.GetProperty("Runtime").GetString(), status.GetProperty("IsRunning").GetBoolean(), status.GetProperty("LeaderAccount").GetString()));
        var leader = status.GetProperty("Accounts")[0];
        Assert.Equal("Sim101", leader.GetProperty("AccountID").GetString());
        Assert.Equal((100000d, 101500d), (leader.GetProperty("CashValue").GetDouble(), leader.GetProperty("NetLiquidation").GetDouble()));
        var position = leader.GetProperty("Positions")[0];
        Assert.Equal(("ES 03-27", "Long", 2d, 5000d), (position.GetProperty("Instrument").GetString(), position.GetProperty("Side").GetString(), position.GetProperty("Quantity").GetDouble(), position.GetProperty("AveragePrice").GetDouble()));
        // Each position shows its own open profit, not the account's.
        Assert.Equal(new[] { 1000d, 500d }, leader.GetProperty("Positions").EnumerateArray().Select(p => p.GetProperty("UnrealizedPnl").GetDouble()));
        var order = leader.GetProperty("Orders")[0];
        Assert.Equal(("Sell", "Limit", 5020d), (order.GetProperty("Side").GetString(), order.GetProperty("OrderType").GetString(), order.GetProperty("LimitPrice").GetDouble()));
        // The leader is listed first and the configured follower Sim102 second.
        Assert.True(status.GetProperty("Accounts")[1].GetProperty("IsConfiguredFollower").GetBoolean());
    }

    [Fact]
    public void J11_Alerts_OversizedMismatchIsAlertedNotReconciledAndPrunedWhenResolved()
    {
        // Multiplier 3 on a leader long 1 gives a target of 3, a delta over MaxReconciliationDelta
        // 1. So even with manual approval off, the follower is not reconciled; it is alerted, with
        // copying disabled.
        using var host = new Nt8Host(Config(",'CleanupFollowersWhenLeaderFlat':false",
            "{'AccountID':'Sim102','Enabled':true,'Multiplier':3,'RequireManualApprovalForMismatches':false,'MaxReconciliationDelta':1}"));
        host.Start();
        Place("Sim101", CbiAction.Buy, 1, "CL 03-27");

        host.Until(() => host.Alerts().Any(a => a.GetProperty("Code").GetString() == "RECONCILE_DELTA_TOO_LARGE" && a.GetProperty("DisableCopy").GetBoolean()), "delta alert");
        Assert.Contains(host.Alerts(), a => a.GetProperty("Code").GetString() == "POSITION_MISMATCH" && a.GetProperty("AccountID").GetString() == "Sim102");
        Assert.Equal(0, Position("Sim102", "CL 03-27"));

        // Selling the leader back to flat makes the target 0, which matches the untouched
        // follower, so both alerts are pruned.
        Place("Sim101", CbiAction.Sell, 1, "CL 03-27");
        host.Until(() => host.Alerts().Length == 0, "resolved alerts pruned");
    }

    [Fact]
    public void J12_Journal_RecordsEntryAndCloseWithRealizedPnlAndLatency()
    {
        using var host = new Nt8Host(Config());
        host.Start();
        Place("Sim101", CbiAction.Buy, 2, "CL 03-27");
        // 2 CL bought at 70 and sold at 71.5 give a realized 1.5 × 2 × 1000 = 3000 on the close
        // record.
        Instrument("CL 03-27").Price = 71.5;
        Place("Sim101", CbiAction.Sell, 2, "CL 03-27");
        Thread.Sleep(300);
        // Stopping gives the journal writers time to finish before the files are read.
        host.Stop();

        var executions = File.ReadAllLines(Directory.GetFiles(SelriZoPaths.JournalDirectory, "executions-*.jsonl").Single())
            .Select(line => System.Text.Json.JsonDocument.Parse(line).RootElement).ToArray();
        // The entry and the close of the round trip are separate records, told apart by their
        // ExecutionId suffix.
        var close = executions.Single(e => e.GetProperty("ExecutionId").GetString()!.EndsWith("_close"));
        Assert.Equal(("Sim101", "Sell", 2d, 3000d), (close.GetProperty("AccountID").GetString(), close.GetProperty("Side").GetString(), close.GetProperty("Quantity").GetDouble(), close.GetProperty("RealizedPnl").GetDouble()));
        Assert.Contains(executions, e => e.GetProperty("ExecutionId").GetString()!.EndsWith("_entry") && e.GetProperty("Price").GetDouble() == 70);
        var latency = File.ReadAllText(Directory.GetFiles(SelriZoPaths.JournalDirectory, "latency-*.jsonl").Single());
        Assert.Contains("\"AccountID\":\"Sim101\",\"Instrument\":\"CL 03-27\",\"Platform\":\"NT8\",\"State\":\"Filled\"", latency);
    }

    [Fact]
    public void J12_Journal_AScaledInTradeIsCountedOnceWhenTheDailyTradesAreReadBack()
    {
        using var host = new Nt8Host(Config());
        host.Start();
        // The period starts a minute back, so all three executions below fall inside it.
        var periodStart = DateTime.Now.AddMinutes(-1);
        Place("Sim102", CbiAction.Buy, 1, "CL 03-27");
        Place("Sim102", CbiAction.Buy, 1, "CL 03-27");
        Place("Sim102", CbiAction.Sell, 2, "CL 03-27");
        // Two buys of 1 and a sell of 2 are three journal lines but a single trade from flat to
        // flat, so the count read back is 1.
        host.Until(() => File.ReadAllLines(Directory.GetFiles(SelriZoPaths.JournalDirectory, "executions-*.jsonl").Single()).Length == 3, "three journal lines");

        Assert.Equal(1, host.Call("GetDailyTradesCountFromJournal", "Sim102", periodStart));
    }

    [Fact]
    public void J13_AuditLog_WritesTimestampedLinesToTheConfiguredDailyFile()
    {
        // A custom AuditLog path is configured, and the lines are then expected in the dated audit
        // file under SelriZoPaths.LogDirectory, named by local date.
        using var host = new Nt8Host(Config(",'AuditLogPath':'{root}/logs/audit.log'"));
        host.Start();

        string daily = Path.Combine(SelriZoPaths.LogDirectory, "audit-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        host.Until(() => ReadOrEmpty(daily).Contains("RUNTIME_STARTED"), "configured audit file");
        // Every line must start with a millisecond timestamp and ' | ', allowing a byte order mark
        // before the first.
        Assert.All(File.ReadAllLines(daily), line => Assert.Matches(@"^\uFEFF?\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} \| \S", line));
        Assert.Matches(@"\| BOOTSTRAP state=Configure", ReadOrEmpty(SelriZoPaths.Nt8BootstrapLogPath));
    }

    [Fact]
    public void J14_LicenceGate_BlocksLeaderSubmitAndAuditsLicenseBlock()
    {
        using var host = new Nt8Host(Config());
        host.ListenAsQuantower();
        host.Start();
        var leader = Place("Sim101", CbiAction.Buy, 1, "ES 03-27", OrderType.Limit, 4990);

        // The block reason shows no licence file was found.
        host.Until(() => host.AuditLog.Contains("LICENSE_BLOCK context=nt8_leader_submit instrument=ES 03-27 reason=No license file found"), "licence block");
        // The cancel is still bridged although the submit was blocked, while neither Sim102 nor
        // the pipe ever receives a submit.
        Cancel(leader);
        host.Until(() => host.QuantowerReceived.Any(m => m.Action == SelriZo.Shared.OrderAction.CANCEL), "cancel still sent");
        Assert.Empty(Account("Sim102").Orders);
        Assert.DoesNotContain(host.QuantowerReceived, m => m.Action == SelriZo.Shared.OrderAction.SUBMIT);
    }
}
