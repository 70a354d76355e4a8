/*
 * Drives the NinjaTrader copier add-on through an in-process host with simulated accounts,
 * building a fresh host from a JSON settings string in each test. Each test starts the host,
 * places orders or sends control commands, then polls the audit log, alerts, acknowledgements or
 * positions with Until, which waits for a labelled condition. Fixed sleeps after a wait give the
 * add-on's background passes time to act, so the asserts that follow would see anything those
 * passes added or undid.
 */
using NinjaTrader.Cbi;
using SelriZo.Shared;
using Xunit;
using CbiAction = NinjaTrader.Cbi.OrderAction;
using static SelriZo.Tests.Nt8.Nt8Host;

namespace SelriZo.Tests.Nt8;

/// <summary>Slips that gave wrong results (issues 4, 15 and 24), each through the add-on as NinjaTrader drives it.</summary>
public class Nt8SlipTests
{
    [Fact]
    public void J11_FamilyMismatchAlert_StaysWhileTheMismatchLasts()
    {
        using var host = new Nt8Host("{'Enabled':true,'LeaderAccount':'Sim101','Followers':[{'AccountID':'Sim102','Enabled':true,'Multiplier':1}]}");
        host.Start();
        Place("Sim101", CbiAction.Buy, 1, "ES 03-27");

        // The leader bought ES, yet the audit line reports the mismatch under the MES family key,
        // with leader=1 and actual=0.
        host.Until(() => host.AuditLog.Contains("PENDING_MISMATCH_DECISION account=Sim102 instrument=MES 03-27 leader=1 actual=0"), "family mismatch");
        // The pause leaves room for any alert pruning, yet the alert must stay listed and no prune
        // may be logged while the follower is still flat.
        Thread.Sleep(1200);

        Assert.Contains(host.Alerts(), a => a.GetProperty("Code").GetString() == "PENDING_MISMATCH_DECISION" && a.GetProperty("Instrument").GetString() == "MES 03-27");
        Assert.DoesNotContain("MISMATCH_ALERTS_PRUNED", host.AuditLog);
    }

    [Fact]
    public void J8_IgnoreAndSynchronizeMismatch_UseTheFamilyKeyAndMiniUnits()
    {
        using var host = new Nt8Host("{'Enabled':true,'LeaderAccount':'Sim101','CleanupFollowersWhenLeaderFlat':false," +
            "'Followers':[{'AccountID':'Sim102','Enabled':true,'Multiplier':1,'RequireManualApprovalForMismatches':false}]}");
        host.Start();
        // The leader holds 2 ES and the follower 1 ES at multiplier 1, so the gap is one mini.
        // Leader-flat cleanup and manual approval are both off.
        Place("Sim101", CbiAction.Buy, 2, "ES 03-27");
        Place("Sim102", CbiAction.Buy, 1, "ES 03-27");

        host.Command("ignore", ControlCommandAction.IgnoreMismatch, "Sim102", "MES 03-27");
        host.Until(() => host.AckStatus("ignore") == "Completed", "ignore acknowledged");
        // Ignoring must log delta=1 under the MES key and send no order, so MES stays at 0.
        Thread.Sleep(3000);

        Assert.Contains("IGNORE_MISMATCH account=Sim102 instrument=MES 03-27 delta=1", host.AuditLog);
        Assert.Equal(0, Position("Sim102", "MES 03-27"));

        host.Command("sync", ControlCommandAction.SynchronizeMismatch, "Sim102", "MES 03-27");
        // Synchronizing fills the gap in micros: 1 ES equals 10 MES, so MES reaches 10 while the
        // ES position stays at 1.
        host.Until(() => Position("Sim102", "MES 03-27") == 10, "one mini's worth of micros");
        Assert.Equal(1, Position("Sim102", "ES 03-27"));
    }

    [Fact]
    public void J4_QuantowerLeaderModify_KeepsTheMiniMicroSplitOfTheSubmit()
    {
        using var host = new Nt8Host("{'Enabled':true,'LeaderPlatform':'Quantower','Followers':[{'AccountID':'Sim102','Enabled':true,'Multiplier':1.5}]}");
        host.Start();
        var submit = new TradeMessage { Action = SelriZo.Shared.OrderAction.SUBMIT, LeaderOrderID = "QT-7", Instrument = "ESH7", Side = "BUY", Quantity = 3, OrderType = TargetOrderType.LIMIT, LimitPrice = 4990 };
        host.CopyExternalSubmit(submit, "Sim102");
        // Multiplier 1.5 turns 3 into 4.5, so the whole 4 go as ES and the half goes as 5 MES,
        // both at the limit price.
        Assert.Equal(new[] { "ES 03-27 x4 @4990", "MES 03-27 x5 @4990" }, Describe("Sim102"));

        host.SendAsQuantower(new TradeMessage { Action = SelriZo.Shared.OrderAction.MODIFY, LeaderOrderID = "QT-7", Instrument = "ESH7", Side = "BUY", Quantity = 5, OrderType = TargetOrderType.LIMIT, LimitPrice = 4980 });

        // The modify to 5 gives 7.5, so ES becomes 7 and MES stays 5, and both legs are repriced
        // to 4980.
        host.Until(() => Describe("Sim102").SequenceEqual(new[] { "ES 03-27 x7 @4980", "MES 03-27 x5 @4980" }), "legs sized as the submit sizes them");
    }

    [Fact]
    public void J8_FlattenAccount_IsVerifiedAndRetriedAfterALateFill()
    {
        using var host = new Nt8Host("{'Enabled':true,'LeaderAccount':'Sim101','CleanupFollowersWhenLeaderFlat':false,'Followers':[{'AccountID':'Sim102','Enabled':true,'Multiplier':1}]}");
        host.Start();
        Place("Sim102", CbiAction.Buy, 1, "CL 03-27");
        int lateFill = 0;
        // On the first flat update the handler buys 1 CL again, like a fill landing after the
        // flatten. Interlocked.Exchange lets it fire only once.
        Account("Sim102").PositionUpdate += (_, e) =>
        {
            if (e.MarketPosition == MarketPosition.Flat && Interlocked.Exchange(ref lateFill, 1) == 0)
                Place("Sim102", CbiAction.Buy, 1, "CL 03-27");
        };

        host.Command("flatten", ControlCommandAction.FlattenAccount, "Sim102");

        host.Until(() => lateFill == 1 && Position("Sim102", "CL 03-27") == 0 && host.AuditLog.Contains("FLATTEN_VERIFY_OK account=Sim102"), "verified flat account");
        Assert.Contains("FLATTEN_RETRY account=Sim102 instrument=CL 03-27 remaining=1", host.AuditLog);
    }

    [Fact]
    public void J8_FlattenAccount_SendsNoRetryWhileTheFlattenOrderIsStillWorking()
    {
        using var host = new Nt8Host("{'Enabled':true,'LeaderAccount':'Sim101','CleanupFollowersWhenLeaderFlat':false,'Followers':[{'AccountID':'Sim102','Enabled':true,'Multiplier':1}]}");
        host.Start();
        Place("Sim102", CbiAction.Buy, 1, "CL 03-27");
        // Held market orders stay working, so the flatten order sits unfilled.
        Account("Sim102").HoldMarketOrders = true;

        host.Command("flatten", ControlCommandAction.FlattenAccount, "Sim102");
        host.Until(() => Working("Sim102").Length > 0, "the flatten order");
        // The pause gives verification time to run, and Assert.Single then shows that no retry
        // order was added beside the working one.
        Thread.Sleep(1500);

        var flatten = Assert.Single(Working("Sim102"));
        OnHost(() => Account("Sim102").Fill(flatten));
        host.Until(() => host.AuditLog.Contains("FLATTEN_VERIFY_OK account=Sim102"), "verified flat account");
        Assert.Equal(0, Position("Sim102", "CL 03-27"));
        Assert.DoesNotContain("FLATTEN_RETRY", host.AuditLog);
    }

    [Fact]
    public void J6_ContractLimit_KeepsAReducingSellAndBlocksABuyWhileOtherInstrumentsFillTheLimit()
    {
        using var host = new Nt8Host("{'Enabled':true,'LeaderAccount':'Sim101','CleanupFollowersWhenLeaderFlat':false,'Followers':[{'AccountID':'Sim102','Enabled':true,'Multiplier':1,'ContractLimit':10,'HardLimitAction':'WarnOnly'}]}");
        host.Start();
        // The follower holds 5 ES plus 8 CL, 13 contracts against its limit of 10.
        Place("Sim102", CbiAction.Buy, 5, "ES 03-27");
        Place("Sim102", CbiAction.Buy, 8, "CL 03-27");
        var sell = Place("Sim101", CbiAction.Sell, 2, "ES 03-27", OrderType.Limit, 5020);
        // The logged licence block means the add-on did not copy the leader order itself, so the
        // test copies each order through CopySubmit.
        host.Until(() => host.AuditLog.Contains("LICENSE_BLOCK context=nt8_leader_submit"), "the licence gate");

        host.CopySubmit(sell);
        // Selling 2 ES lowers the total, so it is copied.
        Assert.Equal(new[] { "ES 03-27 x2 @5020" }, Describe("Sim102"));

        // Buying 1 ES would raise the total further, so no order appears and a
        // CONTRACT_LIMIT_BLOCK is logged.
        host.CopySubmit(Place("Sim101", CbiAction.Buy, 1, "ES 03-27", OrderType.Limit, 4990));
        Assert.Equal(new[] { "ES 03-27 x2 @5020" }, Describe("Sim102"));
        host.Until(() => host.AuditLog.Contains("RISK_ORDER_BLOCK code=CONTRACT_LIMIT_BLOCK follower=Sim102"), "the blocked buy");
    }

    [Fact]
    public void J6_DailyRiskPeriod_StartsAtTheResetTimeInNewYork()
    {
        // The helper is private and static, so it is found by reflection and invoked with a null
        // target.
        var periodStart = typeof(NinjaTrader.NinjaScript.AddOns.QuantowerSelriZoNt8AccountCopier)
            .GetMethod("GetRiskPeriodStart", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!;

        // 20:30 UTC on a July day is 16:30 in New York: the period began at 17:00 New York time the day before.
        var now = new DateTime(2026, 7, 10, 20, 30, 0, DateTimeKind.Utc).ToLocalTime();

        // Both times go through ToLocalTime, so the check holds in any local time zone.
        Assert.Equal(new DateTime(2026, 7, 9, 21, 0, 0, DateTimeKind.Utc).ToLocalTime(), periodStart.Invoke(null, new object[] { now, "17:00" }));
    }
}
