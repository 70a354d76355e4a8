/*
 * Starts and stops the NinjaTrader-side copier runtime and reacts to account events. OnStateChange
 * sends every configure, active or data state into TryStartRuntime, which runs once. It loads
 * config, subscribes to order, execution and position events, arms timers according to the enabled
 * flag and launches the two bridge pipe tasks. Leader order events become snapshots that are
 * turned, on the WPF dispatcher, into SUBMIT, MODIFY or CANCEL bridge messages plus matching local
 * copy calls. When journaling is on, executions build a per-account, per-instrument trade journal,
 * and leader position updates keep the signed net position and are forwarded as STATE_SYNC
 * messages.
 */
#region Using declarations
using System;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Pipes;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Windows.Threading;
using System.Windows;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.Core;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;
using System.ComponentModel;
using System.Threading.Tasks;
using NinjaTrader.NinjaScript;
using SelriZo.Shared;
#endregion

// This namespace holds AddOn classes in this folder and is required. Do not change it.
namespace NinjaTrader.NinjaScript.AddOns
{
    public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>
        /// Order names that begin with this tag followed by "|" are treated by the order and
        /// execution handlers below as follower copies, and the parent leader order id is read back
        /// from that name.
        /// </summary>
        private const string CopyTag = "QTB_NT8_COPY";
        /// <summary>
        /// The outbound bridge pipe and the inbound one below are named separately, and each gets
        /// its own long-running task in StartBridgePipeWorker.
        /// </summary>
        private const string PipeName = "QuantowerSelriZoPipe";
        private const string ReversePipeName = "QuantowerSelriZoReversePipe";
        private const int MaxBridgeQueueDepth = 50000;
        private const int MaxBridgeMessageAgeMs = 5000;
        private const int MismatchStableMs = 2000;

        /// <summary>
        /// Builds a four-character tag from uppercase letters and digits, so there are 36^4 =
        /// 1,679,616 possible values.
        /// </summary>
        private static string GenerateRandomTag()
        {
            Random rnd = new Random();
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            char[] stringChars = new char[4];
            for (int i = 0; i < 4; i++)
            {
                stringChars[i] = chars[rnd.Next(chars.Length)];
            }
            return new string(stringChars);
        }
        /// <summary>
        /// The flags below are ints rather than bools so they can be set atomically with
        /// Interlocked.Exchange and read with Volatile.Read from timer and event threads.
        /// </summary>
        private int ocoCounter = 0;
        /// <summary>
        /// Volatile because ApplyActiveState and the timer and event callbacks read it from
        /// different threads.
        /// </summary>
        private volatile Nt8AccountCopierConfig config;
        private bool lastCcActiveState = false;
        private bool isControlCenterActive = false;
        private System.Threading.Timer riskTimer;
        private System.Threading.Timer controlTimer;
        private System.Threading.Timer accountSubscriptionTimer;
        private System.Threading.Timer bridgeHeartbeatTimer;
        private CancellationTokenSource bridgeCts;
        private Task bridgePipeWorker;
        private Task reverseBridgePipeWorker;
        /// <summary>
        /// Signed size of the leader position, positive for long and negative for short. The
        /// position handler sets it from a single position, while RefreshNt8LeaderPositionState
        /// sums every instrument.
        /// </summary>
        private double leaderNetPosition;
        /// <summary>
        /// Keeps the last value whose magnitude exceeded 0.0000001, so the previous direction stays
        /// available after the leader goes flat.
        /// </summary>
        private double lastNonFlatLeaderNetPosition;
        private long leaderFlatSinceTicks;
        private long externalLeaderFlatSinceTicks;
        private long suppressLeaderCopyUntilTicks;
        private int leaderFlatCleanupSent;
        private int externalLeaderFlatCleanupSent;
        private int externalLeaderHadExposure;
        /// <summary>
        /// Set to 1 by the first successful TryStartRuntime call and reset to 0 on failure or
        /// termination, which is what lets a later state retry the start.
        /// </summary>
        private int runtimeStarted;
        /// <summary>
        /// 1 only while the config is enabled. The order handler reads it first and drops every
        /// event while it is 0.
        /// </summary>
        private int isActive;
        private System.Threading.Timer leaderFlatCleanupTimer;
        private System.Threading.Timer deferredBracketTimer;
        private static long lastBridgePipeErrorTicks;
        private static long lastReversePipeErrorTicks;
        /// <summary>
        /// License state is shared across all instances of the add-on and starts out INACTIVE until
        /// it is refreshed.
        /// </summary>
        private static SelriZoLicenseStatus cachedLicenseStatus = new SelriZoLicenseStatus(SelriZoLicenseState.INACTIVE, string.Empty, string.Empty);
        private static long cachedLicenseTimeTicks = 0;

        /// <summary>
        /// NinjaTrader calls this for each state transition. SetDefaults only sets the display name
        /// and description, so no timers or subscriptions exist in that state.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Name = "QuantowerSelriZoNt8AccountCopier";
                Description = "Standalone NinjaTrader account copier and bridge endpoint.";
                return;
            }

            // Several states lead here. TryStartRuntime guards itself with runtimeStarted, so only
            // the first state that reaches it does the work, and a later state retries only if
            // that start threw.
            if (State == State.Configure || State == State.Active || State == State.DataLoaded || State == State.Realtime)
            {
                TryStartRuntime(State.ToString());
                return;
            }

            if (State == State.Terminated)
            {
                // Clearing isActive first makes event handlers that are still running return early
                // while the timers and subscriptions are being torn down.
                Interlocked.Exchange(ref isActive, 0);
                Interlocked.Exchange(ref runtimeStarted, 0);

                // Each dispose is wrapped on its own, so one failing timer does not stop the rest
                // of the shutdown sequence.
                try { riskTimer?.Dispose(); } catch { }
                try { controlTimer?.Dispose(); } catch { }
                try { accountSubscriptionTimer?.Dispose(); } catch { }
                try { leaderFlatCleanupTimer?.Dispose(); } catch { }
                try { deferredBracketTimer?.Dispose(); } catch { }
                StopBridgePipeWorker();
                DetachAccountEvents();
                // The logger is flushed before the STOP audit so buffered execution and latency
                // records are written on shutdown.
                try { ExecutionLogger.Flush(); } catch { }
                Audit("STOP");
            }
        }

        /// <summary>
        /// Interlocked.Exchange returns the old value, so exactly one caller sees 0 and proceeds. A
        /// concurrent or later caller sees 1 and returns.
        /// </summary>
        private void TryStartRuntime(string stateName)
        {
            if (Interlocked.Exchange(ref runtimeStarted, 1) == 1)
                return;

            BootstrapAudit("BOOTSTRAP state=" + stateName);

            // The order matters. LoadConfig must come before ApplyActiveState, which reads config,
            // and events are attached before the copier is armed so that existing positions are
            // seeded into accountPositions.
            try
            {
                LoadConfig();
                AttachAccountEvents();
                ApplyActiveState();
                StartBridgePipeWorker();

                // Old timers are disposed before new ones are created, so a retry after a failed
                // start does not leave duplicate ticks running.
                try { controlTimer?.Dispose(); } catch { }
                try { accountSubscriptionTimer?.Dispose(); } catch { }
                // The control tick first fires after 100 ms and then every second. Account
                // subscriptions are rechecked after 1 s and then every 2 s, which picks up
                // accounts that connect later.
                controlTimer = new System.Threading.Timer(_ => ControlTick(), null, 100, 1000);
                accountSubscriptionTimer = new System.Threading.Timer(_ => AttachAccountEvents(), null, 1000, 2000);
                WriteStatusSnapshot();
                Audit("RUNTIME_STARTED state=" + stateName + " accounts=" + Account.All.Count + " visibleAccounts=" + GetStatusAccounts().Count);
            }
            catch (Exception ex)
            {
                // Resetting the flag lets the next state transition that calls TryStartRuntime try
                // again after an exception.
                Interlocked.Exchange(ref runtimeStarted, 0);
                BootstrapAudit("BOOTSTRAP_ERROR state=" + stateName + " error=" + ex.Message);
                Audit("RUNTIME_START_ERROR state=" + stateName + " error=" + ex.Message);
            }
        }

        /// <summary>
        /// Puts the copier in the state given by config. The per-session maps are cleared, the
        /// existing timers are disposed, and timers are recreated only when Enabled is true.
        /// Disposing first means a repeated call replaces the timers instead of stacking them.
        /// </summary>
        private void ApplyActiveState()
        {
            ocoIdMap.Clear();
            ignoredMismatches.Clear();
            pendingMismatchAlerts.Clear();
            mismatchFirstSeen.Clear();
            nt8LeaderNetPositionsByInstrument.Clear();

            CheckControlCenterHeartbeat();
            // When no config has loaded, a disabled config is put in place, so the code below
            // never dereferences null and nothing gets copied.
            if (config == null)
                config = new Nt8AccountCopierConfig { Enabled = false };

            try { riskTimer?.Dispose(); } catch { }
            try { leaderFlatCleanupTimer?.Dispose(); } catch { }
            try { deferredBracketTimer?.Dispose(); } catch { }
            riskTimer = null;
            leaderFlatCleanupTimer = null;
            deferredBracketTimer = null;

            // The leader position is rebuilt from the live account before the risk and
            // flat-cleanup timers start, so their first 250 ms tick sees the current net position
            // instead of a stale one.
            if (config.Enabled)
            {
                Interlocked.Exchange(ref isActive, 1);
                RefreshNt8LeaderPositionState();
                riskTimer = new System.Threading.Timer(_ => RiskCheck(), null, 250, 250);
                leaderFlatCleanupTimer = new System.Threading.Timer(_ => LeaderFlatCleanupCheck(), null, 250, 250);
                // The deferred bracket check runs every 100 ms, more often than the 250 ms risk
                // and flat-cleanup checks.
                deferredBracketTimer = new System.Threading.Timer(_ => CheckDeferredBracketLegs(), null, 100, 100);
                Audit("START enabled leaderPlatform=" + config.LeaderPlatform + " leader=" + config.LeaderAccount + " followers=" + config.Followers.Count);
                Print("QuantowerSelriZoNt8AccountCopier v1.61 enabled.");
            }
            else
            {
                Interlocked.Exchange(ref isActive, 0);
                Audit("START disabled");
                Print("QuantowerSelriZoNt8AccountCopier v1.61 loaded but disabled in config.");
            }
        }

        /// <summary>
        /// Reconciles subscriptions with the accounts GetStatusAccounts returns. Accounts that are
        /// gone are unsubscribed and removed, and new ones are subscribed. Because TryAdd succeeds
        /// only for an unseen Id, running this every 2 s never attaches a handler twice.
        /// </summary>
        private void AttachAccountEvents()
        {
            try
            {
                var activeAccounts = GetStatusAccounts();
                // Ids are compared as strings ignoring case, which matches the keys
                // subscribedAccounts is filled with below.
                var activeIds = new HashSet<string>(activeAccounts.Select(a => a.Id.ToString()), StringComparer.OrdinalIgnoreCase);

                // ToArray takes a snapshot, so entries can be removed from the concurrent
                // dictionary while looping over it.
                foreach (var subscribed in subscribedAccounts.ToArray())
                {
                    if (!activeIds.Contains(subscribed.Key))
                    {
                        try
                        {
                            subscribed.Value.OrderUpdate -= OnAccountOrderUpdate;
                            subscribed.Value.ExecutionUpdate -= OnAccountExecutionUpdate;
                            subscribed.Value.PositionUpdate -= OnAccountPositionUpdate;
                        }
                        catch { }
                        // The account is removed from the map even if unhooking the handlers
                        // threw, so it can be subscribed again cleanly if it reappears.
                        Account removed;
                        subscribedAccounts.TryRemove(subscribed.Key, out removed);
                        Audit("ACCOUNT_UNSUBSCRIBED " + subscribed.Value.Name);
                    }
                }

                foreach (var account in activeAccounts)
                {
                    var key = account.Id.ToString();
                    if (subscribedAccounts.TryAdd(key, account))
                    {
                        account.OrderUpdate += OnAccountOrderUpdate;
                        account.ExecutionUpdate += OnAccountExecutionUpdate;
                        account.PositionUpdate += OnAccountPositionUpdate;
                        // Open positions are seeded into the journal state so the first later
                        // execution can be matched against an existing quantity and average price.
                        // Since the real open time is not read here, the open timestamp is the
                        // moment of subscription.
                        foreach (var p in account.Positions)
                        {
                            if (p.MarketPosition != MarketPosition.Flat && p.Instrument != null)
                            {
                                string k = account.Name + "_" + p.Instrument.FullName;
                                // TryAdd leaves an existing entry alone, so a resubscription never
                                // overwrites state that the execution handler has already built.
                                // Long positions are stored as positive quantities and short ones
                                // as negative.
                                accountPositions.TryAdd(k, new AccountPositionState {
                                    Quantity = p.MarketPosition == MarketPosition.Long ? p.Quantity : -p.Quantity,
                                    AveragePrice = p.AveragePrice,
                                    OpenTimestampTicks = DateTime.UtcNow.Ticks
                                });
                            }
                        }
                        Audit("ACCOUNT_SUBSCRIBED " + account.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                Audit("ACCOUNT_SUBSCRIBE_ERROR " + ex.Message);
            }
        }

        /// <summary>
        /// Unhooks all three handlers from every subscribed account and empties the map. Errors
        /// from a single account are swallowed so the others are still detached.
        /// </summary>
        private void DetachAccountEvents()
        {
            foreach (var subscribed in subscribedAccounts.ToArray())
            {
                try
                {
                    subscribed.Value.OrderUpdate -= OnAccountOrderUpdate;
                    subscribed.Value.ExecutionUpdate -= OnAccountExecutionUpdate;
                    subscribed.Value.PositionUpdate -= OnAccountPositionUpdate;
                }
                catch { }
            }
            subscribedAccounts.Clear();
        }

        /// <summary>
        /// Handles order updates on every subscribed account. First it logs latency for leader
        /// orders and tagged copies. Then, for leader orders only, it sends bridge messages and
        /// copy calls on the WPF dispatcher. It returns without doing anything while the copier is
        /// inactive or the control center is not reported active.
        /// </summary>
        private void OnAccountOrderUpdate(object sender, OrderEventArgs e)
        {
            if (Volatile.Read(ref isActive) == 0) return;
            if (e == null || e.Order == null) return;

            if (!isControlCenterActive)
                return;

            string leaderOrderIdForLog = string.Empty;
            string orderName = e.Order.Name ?? string.Empty;
            // For a tagged copy, the parent leader id comes from the order name. For a leader
            // order it comes from LeaderOrderId. Any other order gets no latency record.
            if (orderName.StartsWith(CopyTag + "|"))
            {
                leaderOrderIdForLog = CopyParentLeaderOrderId(orderName);
            }
            else if (IsLeaderOrder(e.Order))
            {
                leaderOrderIdForLog = LeaderOrderId(e.Order);
            }

            if (!string.IsNullOrEmpty(leaderOrderIdForLog))
            {
                // The price uses the limit price if one is set, otherwise the stop price,
                // otherwise the average fill. For example, a stop order with LimitPrice 0 and
                // StopPrice 4500 logs 4500.
                double price = e.Order.LimitPrice > 0 ? e.Order.LimitPrice : (e.Order.StopPrice > 0 ? e.Order.StopPrice : e.Order.AverageFillPrice);
                double mult = 1.0;
                // Only copies get a multiplier, taken from the follower config whose AccountID
                // matches the order's account name ignoring case. Leader orders, and copies with
                // no matching follower, log 1.0.
                if (!IsLeaderOrder(e.Order))
                {
                    string accName = e.Order.Account != null ? e.Order.Account.Name : string.Empty;
                    var followers = GetFollowers();
                    var fConfig = followers.FirstOrDefault(f => f.AccountID.Equals(accName, StringComparison.OrdinalIgnoreCase));
                    if (fConfig != null)
                    {
                        mult = fConfig.Multiplier;
                    }
                }
                ExecutionLogger.LogLatency(new OrderLatencyRecord
                {
                    OrderId = IsLeaderOrder(e.Order) ? leaderOrderIdForLog : e.Order.OrderId,
                    ParentLeaderOrderId = leaderOrderIdForLog,
                    AccountID = e.Order.Account != null ? e.Order.Account.Name : string.Empty,
                    Instrument = e.Order.Instrument != null ? e.Order.Instrument.FullName : string.Empty,
                    Platform = "NT8",
                    State = e.OrderState.ToString(),
                    TimestampUtcTicks = DateTime.UtcNow.Ticks,
                    Quantity = e.Order.Quantity,
                    Price = price,
                    Multiplier = mult,
                    LocalDispatchMs = IsLeaderOrder(e.Order) ? 0 : GetLocalSubmitMs(e.Order)
                });
            }

            // When an order leaves the working states, its local submit time is dropped under both
            // the string OrderId and the numeric Id, because it may have been stored under either
            // key.
            if (!IsWorkingState(e.OrderState))
            {
                double dummy;
                if (!string.IsNullOrWhiteSpace(e.Order.OrderId)) localSubmitMsByOrderId.TryRemove(e.Order.OrderId, out dummy);
                if (e.Order.Id != 0) localSubmitMsByOrderId.TryRemove(e.Order.Id.ToString(), out dummy);
            }

            Order leaderOrder = e.Order;
            if (!IsLeaderOrder(leaderOrder))
                return;
            if (IsLeaderCopySuppressed())
            {
                Audit("SUPPRESS_LEADER_ORDER_COPY order=" + LeaderOrderId(leaderOrder) + " state=" + e.OrderState);
                return;
            }

            string leaderOrderId = LeaderOrderId(leaderOrder);
            // The snapshot is built here from the prices, quantity and state carried by the event,
            // so the dispatcher work queued below uses this update's values rather than whatever
            // the order holds when that work runs.
            OrderSnapshot snapshot = BuildLeaderOrderSnapshot(leaderOrder, e.LimitPrice, e.StopPrice, e.Quantity, e.OrderState);
            bool isSubmitState = IsSubmitState(e.OrderState);

            // A cancel is forwarded to the bridge and to local copies, and then all tracking for
            // the leader id is removed so a later event with the same id starts fresh.
            if (e.OrderState == OrderState.Cancelled)
            {
                Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    BridgeEnqueue(CreateBridgeOrderMessage(SelriZo.Shared.OrderAction.CANCEL, leaderOrder, snapshot));
                    CopyCancel(leaderOrder);
                    OrderSnapshot removed;
                    leaderSnapshots.TryRemove(leaderOrderId, out removed);
                    byte ignored;
                    submittedLeaderOrders.TryRemove(leaderOrderId, out ignored);
                    suppressedFlatBracketCancels.TryRemove(leaderOrderId, out ignored);
                });
                return;
            }

            // The submit and modify logic runs asynchronously on the WPF dispatcher, so the event
            // thread does not wait for it.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                leaderSnapshots.AddOrUpdate(
                    leaderOrderId,
                    _ => snapshot,
                    (_, previous) =>
                    {
                        // A modify is sent only when a previous snapshot exists, the new state is
                        // still working and something has changed. The first snapshot just gets
                        // stored, and repeats with the same values send nothing.
                        if (previous != null && IsWorkingState(snapshot.State) && snapshot.HasChangedFrom(previous))
                        {
                            // Bracket orders that ShouldSuppressClosedLeaderBracketOrder flags get
                            // cancelled instead of modified on followers.
                            if (ShouldSuppressClosedLeaderBracketOrder(leaderOrder))
                            {
                                SuppressFlatBracketCancel(leaderOrder, snapshot, "SUPPRESS_FLAT_BRACKET_MODIFY");
                            }
                            else
                            {
                                BridgeEnqueue(CreateBridgeOrderMessage(SelriZo.Shared.OrderAction.MODIFY, leaderOrder, snapshot));
                                CopyModify(leaderOrder, snapshot);
                            }
                        }

                        return snapshot;
                    });

                // submittedLeaderOrders makes sure a submit is sent at most once per leader order
                // while it is tracked. Repeated submit-state events after the first one fall
                // through to the modify path above.
                if (!submittedLeaderOrders.ContainsKey(leaderOrderId) && isSubmitState)
                {
                    // A flagged bracket order is cancelled on followers and its tracking removed
                    // before it is ever marked as submitted.
                    if (ShouldSuppressClosedLeaderBracketOrder(leaderOrder))
                    {
                        SuppressFlatBracketCancel(leaderOrder, snapshot, "SUPPRESS_FLAT_BRACKET_SUBMIT");
                        OrderSnapshot removedSnapshot;
                        byte ignored;
                        leaderSnapshots.TryRemove(leaderOrderId, out removedSnapshot);
                        submittedLeaderOrders.TryRemove(leaderOrderId, out ignored);
                        return;
                    }

                    // The order is marked submitted before the license check, so an unlicensed
                    // order is not retried by later events for the same order.
                    submittedLeaderOrders.TryAdd(leaderOrderId, 0);
                    if (IsLicensedForCopy("nt8_leader_submit", leaderOrder.Instrument.FullName))
                    {
                        BridgeEnqueue(CreateBridgeOrderMessage(SelriZo.Shared.OrderAction.SUBMIT, leaderOrder, snapshot));
                        CopySubmit(leaderOrder, snapshot);
                    }
                }

                // Terminal states such as filled or rejected remove all tracking for the leader
                // id, which keeps the three maps from growing with finished orders.
                if (!IsWorkingState(e.OrderState))
                {
                    OrderSnapshot removed;
                    byte ignored;
                    leaderSnapshots.TryRemove(leaderOrderId, out removed);
                    submittedLeaderOrders.TryRemove(leaderOrderId, out ignored);
                    suppressedFlatBracketCancels.TryRemove(leaderOrderId, out ignored);
                }
            });
        }

        /// <summary>
        /// Sends a CANCEL for a leader bracket order at most once.
        /// suppressedFlatBracketCancels.TryAdd fails for an id that is already recorded, and then
        /// only a _DUPLICATE audit is written. The entry is removed when the leader order is
        /// cancelled or reaches a non-working state.
        /// </summary>
        private void SuppressFlatBracketCancel(Order leaderOrder, OrderSnapshot snapshot, string reason)
        {
            string leaderOrderId = LeaderOrderId(leaderOrder);
            if (!suppressedFlatBracketCancels.TryAdd(leaderOrderId, 0))
            {
                Audit(reason + "_DUPLICATE order=" + leaderOrderId + " state=" + snapshot.State +
                    " leaderNetPosition=" + leaderNetPosition.ToString("0.########", CultureInfo.InvariantCulture));
                return;
            }

            Audit(reason + " order=" + leaderOrderId + " state=" + snapshot.State +
                " leaderNetPosition=" + leaderNetPosition.ToString("0.########", CultureInfo.InvariantCulture));
            BridgeEnqueue(CreateBridgeOrderMessage(SelriZo.Shared.OrderAction.CANCEL, leaderOrder, snapshot));
            CopyCancel(leaderOrder);
        }

        /// <summary>
        /// First it keeps the trade journal, which runs for every subscribed account when
        /// journaling is enabled. Then it audits leader executions. Nothing here sends bridge
        /// messages or copy orders.
        /// </summary>
        private void OnAccountExecutionUpdate(object sender, ExecutionEventArgs e)
        {
            if (e == null || e.Execution == null || e.Execution.Account == null || e.Execution.Instrument == null)
                return;

            // 1) Automatic trade journal
            if (IsJournalEnabled())
            {
                try
                {
                    string key = e.Execution.Account.Name + "_" + e.Execution.Instrument.FullName;
                    // State is kept per account name and instrument, so the same instrument on two
                    // accounts is tracked separately.
                    var state = accountPositions.GetOrAdd(key, _ => new AccountPositionState());
                    double pointValue = e.Execution.Instrument.MasterInstrument.PointValue;
                    int execQty = e.Quantity;
                    double execPrice = e.Price;
                    // The side comes from the order's action when an order is attached. Otherwise
                    // it comes from the execution's market position, where Long counts as a buy.
                    bool isBuy = e.Execution.Order != null
                        ? (e.Execution.Order.OrderAction == NinjaTrader.Cbi.OrderAction.Buy || e.Execution.Order.OrderAction == NinjaTrader.Cbi.OrderAction.BuyToCover)
                        : e.Execution.MarketPosition == MarketPosition.Long;
                    int signedExecQty = isBuy ? execQty : -execQty;

                    int closedQty = 0;
                    double pnl = 0.0;
                    string signalIdForTrade = string.Empty;
                    // The signal id links journal rows to a leader order. Leader fills use their
                    // own leader id, tagged copies use the id stored in their name, and other
                    // fills inherit the id stored on the open position below.
                    if (IsLeaderExecution(e))
                        signalIdForTrade = e.Execution.Order != null ? LeaderOrderId(e.Execution.Order) : string.Empty;
                    else
                    {
                        string orderNameForTrade = e.Execution.Order?.Name ?? string.Empty;
                        if (orderNameForTrade.StartsWith(CopyTag + "|"))
                            signalIdForTrade = CopyParentLeaderOrderId(orderNameForTrade);
                    }

                    // Locking on the state object keeps fills on the same account and instrument
                    // from applying their quantity updates at the same time.
                    lock (state)
                    {
                        if (string.IsNullOrWhiteSpace(signalIdForTrade) && !string.IsNullOrWhiteSpace(state.SignalId))
                            signalIdForTrade = state.SignalId;

                        // Calculate closed quantity and realized PnL
                        if (state.Quantity > 0 && signedExecQty < 0)
                        {
                            // This is a partial or full close of a long position. For example,
                            // long 3 at 100 and a sell of 5 at 105 with a point value of 50 gives
                            // closedQty 3 and a PnL of (105-100)*3*50 = 750.
                            closedQty = Math.Min(state.Quantity, Math.Abs(signedExecQty));
                            pnl = (execPrice - state.AveragePrice) * closedQty * pointValue;
                        }
                        else if (state.Quantity < 0 && signedExecQty > 0)
                        {
                            closedQty = Math.Min(Math.Abs(state.Quantity), signedExecQty);
                            // For a short, the PnL sign is reversed. For example, short 2 at 105
                            // and a buy of 2 at 100 with a point value of 50 gives (105-100)*2*50
                            // = 500.
                            pnl = (state.AveragePrice - execPrice) * closedQty * pointValue;
                        }

                        // Log closed execution
                        if (closedQty > 0)
                        {
                            // The commission is split in proportion to quantity between the close
                            // row and the entry row. In the long-3, sell-5 example, the close row
                            // gets 3/5 of the commission and the entry row gets 2/5.
                            var tradeClose = new TradeExecution
                            {
                                ExecutionId = e.Execution.ExecutionId + "_close",
                                SignalId = signalIdForTrade,
                                Platform = "NT8",
                                AccountID = e.Execution.Account.Name,
                                Instrument = e.Execution.Instrument.FullName,
                                OrderType = e.Execution.Order?.Name ?? e.Execution.Order?.OrderType.ToString() ?? string.Empty,
                                Side = isBuy ? "Buy" : "Sell",
                                Quantity = closedQty,
                                Price = execPrice,
                                Commission = (execQty > 0) ? e.Execution.Commission * ((double)closedQty / execQty) : 0.0,
                                RealizedPnl = pnl,
                                TimestampUtcTicks = DateTime.UtcNow.Ticks,
                                EntryTimestampUtcTicks = state.OpenTimestampTicks > 0 ? state.OpenTimestampTicks : DateTime.UtcNow.Ticks
                            };
                            ExecutionLogger.LogExecution(tradeClose);
                        }

                        // Update position
                        int oldQty = state.Quantity;
                        // remainingExec is the part of the fill not used to close the position. In
                        // the long-3, sell-5 example it is -5 + 3 = -2, and state.Quantity becomes
                        // 3 - 3 = 0, so the fill reverses the position to short 2.
                        int remainingExec = signedExecQty + (oldQty > 0 ? closedQty : -closedQty);
                        state.Quantity += (oldQty > 0 ? -closedQty : closedQty);

                        if (Math.Abs(remainingExec) > 0)
                        {
                            // Every record of one position carries the time the position was opened.
                            long openTicks = state.Quantity == 0 ? DateTime.UtcNow.Ticks : state.OpenTimestampTicks;
                            // Log opening execution
                            var tradeOpen = new TradeExecution
                            {
                                ExecutionId = e.Execution.ExecutionId + "_entry",
                                SignalId = signalIdForTrade,
                                Platform = "NT8",
                                AccountID = e.Execution.Account.Name,
                                Instrument = e.Execution.Instrument.FullName,
                                OrderType = e.Execution.Order?.Name ?? e.Execution.Order?.OrderType.ToString() ?? string.Empty,
                                Side = isBuy ? "Buy" : "Sell",
                                Quantity = Math.Abs(remainingExec),
                                Price = execPrice,
                                Commission = (execQty > 0) ? e.Execution.Commission * ((double)Math.Abs(remainingExec) / execQty) : 0.0,
                                RealizedPnl = 0.0,
                                TimestampUtcTicks = DateTime.UtcNow.Ticks,
                                EntryTimestampUtcTicks = openTicks
                            };
                            ExecutionLogger.LogExecution(tradeOpen);

                            // The position is flat, so this fill opens a new one, either from flat
                            // or as the remainder of a reversal. Its price becomes the average
                            // price, and this is the only place a trade is counted for the risk
                            // limits.
                            if (state.Quantity == 0)
                            {
                                state.Quantity = remainingExec;
                                state.AveragePrice = execPrice;
                                state.OpenTimestampTicks = openTicks;
                                state.SignalId = signalIdForTrade;

                                // Update the account's DailyTradesCount in memory
                                string accName = e.Execution.Account.Name;
                                if (riskStates.TryGetValue(accName, out AccountRiskState rState))
                                {
                                    lock (rState.Sync)
                                    {
                                        rState.DailyTradesCount++;
                                        Audit("RISK_TRADE_COUNTED follower=" + accName + " count=" + rState.DailyTradesCount);
                                    }
                                }
                            }
                            else
                            {
                                // Weighted average
                                double oldVal = Math.Abs(state.Quantity) * state.AveragePrice;
                                double newVal = Math.Abs(remainingExec) * execPrice;
                                state.Quantity += remainingExec;
                                state.AveragePrice = (oldVal + newVal) / Math.Abs(state.Quantity);
                                if (string.IsNullOrWhiteSpace(state.SignalId) && !string.IsNullOrWhiteSpace(signalIdForTrade))
                                    state.SignalId = signalIdForTrade;
                            }
                        }
                        else if (state.Quantity == 0)
                        {
                            // Full close
                            state.AveragePrice = 0;
                            state.OpenTimestampTicks = 0;
                            state.SignalId = string.Empty;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Audit("EXEC_LOG_ERROR " + ex.Message);
                }
            }

            // 2) Leader/Follower copy logic
            if (IsLeaderExecution(e))
            {
                // While copying is suppressed, leader fills are audited under a separate tag. The
                // journal above has already recorded them either way.
                if (IsLeaderCopySuppressed())
                {
                    Audit("SUPPRESS_LEADER_EXEC orderId=" + e.OrderId + " execId=" + e.ExecutionId +
                        " qty=" + e.Quantity + " price=" + e.Price);
                    return;
                }

                Audit("LEADER_EXEC orderId=" + e.OrderId + " execId=" + e.ExecutionId +
                    " qty=" + e.Quantity + " price=" + e.Price);
            }
        }

        /// <summary>
        /// Tracks the leader's signed position and forwards it to the bridge as a STATE_SYNC
        /// message whose quantity is 0 and whose size is in PositionSizeSync. Position events on
        /// follower accounts are ignored.
        /// </summary>
        private void OnAccountPositionUpdate(object sender, PositionEventArgs e)
        {
            if (e == null || e.Position == null || e.Position.Account == null)
                return;

            if (IsLeaderPosition(e.Position))
            {
                string posInstrumentName = e.Position.Instrument == null ? string.Empty : e.Position.Instrument.FullName;
                // While copying is suppressed, the position state is still updated so it stays
                // current, but no STATE_SYNC message is sent.
                if (IsLeaderCopySuppressed())
                {
                    leaderNetPosition = SignedPositionSize(e.MarketPosition, e.Quantity);
                    UpdateNt8LeaderPosition(posInstrumentName, leaderNetPosition);
                    // Magnitudes at or below 0.0000001 count as flat, so floating-point residue
                    // does not replace the last known direction.
                    if (Math.Abs(leaderNetPosition) > 0.0000001d)
                        lastNonFlatLeaderNetPosition = leaderNetPosition;
                    Audit("SUPPRESS_LEADER_POSITION instrument=" + e.Position.Instrument.FullName +
                        " qty=" + e.Quantity + " mp=" + e.MarketPosition);
                    return;
                }

                leaderNetPosition = SignedPositionSize(e.MarketPosition, e.Quantity);
                UpdateNt8LeaderPosition(posInstrumentName, leaderNetPosition);
                if (Math.Abs(leaderNetPosition) > 0.0000001d)
                    lastNonFlatLeaderNetPosition = leaderNetPosition;
                Audit("LEADER_POSITION instrument=" + e.Position.Instrument.FullName +
                    " qty=" + e.Quantity + " mp=" + e.MarketPosition);

                BridgeEnqueue(new TradeMessage
                {
                    MessageID = Guid.NewGuid().ToString("N"),
                    Action = SelriZo.Shared.OrderAction.STATE_SYNC,
                    LeaderOrderID = string.Empty,
                    Instrument = e.Position.Instrument == null ? string.Empty : e.Position.Instrument.FullName,
                    Side = SideFromMarketPosition(e.MarketPosition),
                    Quantity = 0,
                    OrderType = TargetOrderType.MARKET,
                    LimitPrice = 0,
                    StopPrice = 0,
                    ParentLeaderOrderID = string.Empty,
                    PositionSizeSync = leaderNetPosition,
                    TimestampTicks = DateTime.UtcNow.Ticks
                });
            }
        }

        /// <summary>
        /// Keeps nt8LeaderNetPositionsByInstrument holding only non-flat instruments. A flat value
        /// removes the entry, and an empty instrument name is ignored.
        /// </summary>
        private void UpdateNt8LeaderPosition(string instrumentName, double signedPosition)
        {
            if (string.IsNullOrWhiteSpace(instrumentName))
                return;

            if (Math.Abs(signedPosition) < 0.0000001d)
            {
                double ignored;
                nt8LeaderNetPositionsByInstrument.TryRemove(instrumentName, out ignored);
                return;
            }

            nt8LeaderNetPositionsByInstrument[instrumentName] = signedPosition;
        }

        /// <summary>
        /// Rebuilds the leader's per-instrument positions and their sum from the live account. It
        /// only runs when the leader platform is NT8 and the leader account resolves. For example,
        /// signed sizes of +2 on one instrument and -1 on another give a net of 1.
        /// </summary>
        private void RefreshNt8LeaderPositionState()
        {
            if (config == null || config.LeaderPlatform != BridgeLeaderPlatform.NT8)
                return;

            Account leaderAccount = ResolveAccount(config.LeaderAccount);
            if (leaderAccount == null)
                return;

            var byInstrument = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            double net = 0.0;
            foreach (Position p in leaderAccount.Positions)
            {
                if (p == null || p.Instrument == null || p.MarketPosition == MarketPosition.Flat || p.Quantity == 0)
                    continue;

                double signed = SignedPositionSize(p.MarketPosition, p.Quantity);
                if (Math.Abs(signed) < 0.0000001d)
                    continue;

                byInstrument[p.Instrument.FullName] = signed;
                net += signed;
            }

            // The map is cleared and refilled from a local dictionary, so instruments that went
            // flat since the last refresh are dropped.
            nt8LeaderNetPositionsByInstrument.Clear();
            foreach (var kv in byInstrument)
                nt8LeaderNetPositionsByInstrument[kv.Key] = kv.Value;

            double oldNet = leaderNetPosition;
            leaderNetPosition = net;
            // A non-flat leader resets the flat-cleanup flag and the flat-since time, so the flat
            // cleanup can fire again after the next time the leader goes flat.
            if (Math.Abs(leaderNetPosition) > 0.0000001d)
            {
                lastNonFlatLeaderNetPosition = leaderNetPosition;
                Interlocked.Exchange(ref leaderFlatCleanupSent, 0);
                Interlocked.Exchange(ref leaderFlatSinceTicks, 0);
            }

            // The audit is written only when the net position changed by more than 0.0000001, so
            // repeated refreshes with no change stay quiet.
            if (Math.Abs(oldNet - leaderNetPosition) > 0.0000001d)
            {
                Audit("LEADER_POSITION_REFRESH leader=" + leaderAccount.Name + " net=" +
                    leaderNetPosition.ToString("0.########", CultureInfo.InvariantCulture) +
                    " positions=" + byInstrument.Count);
            }
        }

        /// <summary>
        /// Starts the bridge once. A non-null bridgeCts means workers are already running, so a
        /// second call returns. Both pipe loops share one cancellation token and run on
        /// long-running threads outside the thread pool.
        /// </summary>
        private void StartBridgePipeWorker()
        {
            if (bridgeCts != null)
                return;

            bridgeCts = new CancellationTokenSource();
            bridgePipeWorker = Task.Factory.StartNew(() => BridgePipeLoop(bridgeCts.Token), bridgeCts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            reverseBridgePipeWorker = Task.Factory.StartNew(() => ReverseBridgePipeLoop(bridgeCts.Token), bridgeCts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            // The heartbeat is queued every 250 ms, starting 250 ms after the pipes are launched.
            bridgeHeartbeatTimer = new System.Threading.Timer(_ => QueueBridgeHeartbeat(), null, 250, 250);
            Audit("BRIDGE_PIPE_START outboundPipe=" + PipeName + " inboundPipe=" + ReversePipeName);
        }
    }
}
