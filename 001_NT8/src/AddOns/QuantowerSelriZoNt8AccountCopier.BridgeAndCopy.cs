/*
 * Moves trade messages between this add-on and another process over two named pipes, and copies
 * leader order submits, modifies and cancels onto follower accounts. Outbound messages, both
 * orders and heartbeats, go through BridgeEnqueue into the bounded bridgeQueue. A client-pipe loop
 * drains that queue and writes one JSON line per message. A server-pipe loop reads JSON lines,
 * filters them and hands them to ProcessExternalLeaderMessage on the WPF dispatcher.
 * StopBridgePipeWorker cancels bridgeCts and waits briefly for both worker tasks. The copy methods
 * go through the followers, scale each leader order into legs, cap each leg by risk while keeping
 * a per-follower running total, and then submit, modify, rebuild or cancel the follower orders.
 */
#region Using declarations
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Tools;
#endregion

namespace NinjaTrader.NinjaScript.AddOns
{
    public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>Stops the bridge workers and the heartbeat timer.</summary>
        private void StopBridgePipeWorker()
        {
            // The timer is disposed before cancelling so it stops adding heartbeats during
            // teardown. Each step has its own try, so a failure in one step does not skip the
            // steps after it.
            try { bridgeHeartbeatTimer?.Dispose(); } catch { }
            bridgeHeartbeatTimer = null;
            // Cancelling ends both loops. In the reverse loop it also disposes the server stream
            // through the registered callback, which unblocks a pending ReadLine.
            try { bridgeCts?.Cancel(); } catch { }
            try
            {
                // Each worker gets at most 1000 ms. A worker still running after that is not
                // awaited further, and any exception from Wait is swallowed.
                if (bridgePipeWorker != null && !bridgePipeWorker.IsCompleted)
                    bridgePipeWorker.Wait(1000);
                if (reverseBridgePipeWorker != null && !reverseBridgePipeWorker.IsCompleted)
                    reverseBridgePipeWorker.Wait(1000);
            }
            catch { }
            // The source is disposed only after the waits. All three fields are then nulled, so
            // nothing refers to the stopped workers.
            try { bridgeCts?.Dispose(); } catch { }
            bridgeCts = null;
            bridgePipeWorker = null;
            reverseBridgePipeWorker = null;
        }

        /// <summary>Queues a lightweight heartbeat message.</summary>
        private void QueueBridgeHeartbeat()
        {
            // isActive is an int flag read with Volatile.Read, so a value written on another
            // thread is seen. A value of 0 means inactive, and then nothing is queued.
            if (Volatile.Read(ref isActive) == 0)
                return;

            // A heartbeat carries no order data. It sends only the current leaderNetPosition in
            // PositionSizeSync and a fresh UTC timestamp, which the staleness check on the pipe
            // loop measures against.
            BridgeEnqueue(new SelriZo.Shared.TradeMessage
            {
                MessageID = Guid.NewGuid().ToString("N"),
                Action = SelriZo.Shared.OrderAction.HEARTBEAT,
                LeaderOrderID = string.Empty,
                Instrument = string.Empty,
                Side = "FLAT",
                Quantity = 0,
                OrderType = SelriZo.Shared.TargetOrderType.MARKET,
                LimitPrice = 0,
                StopPrice = 0,
                ParentLeaderOrderID = string.Empty,
                PositionSizeSync = leaderNetPosition,
                TimestampTicks = DateTime.UtcNow.Ticks
            });
        }

        /// <summary>
        /// Adds to a bounded queue by dropping the oldest entries first. For example, with
        /// MaxBridgeQueueDepth 3 and three messages waiting, one old message is discarded before
        /// the new one goes in. Null messages, and any message sent while inactive, are ignored.
        /// </summary>
        private void BridgeEnqueue(SelriZo.Shared.TradeMessage message)
        {
            if (message == null || Volatile.Read(ref isActive) == 0) return;
            SelriZo.Shared.TradeMessage discarded;
            // The loop stops as soon as the count is below the limit or TryDequeue finds the queue
            // empty.
            while (bridgeQueue.Count >= MaxBridgeQueueDepth && bridgeQueue.TryDequeue(out discarded)) { }
            bridgeQueue.Enqueue(message);
            // Heartbeats are left out of the audit. Every other queued message is logged in full
            // as JSON.
            if (message.Action != SelriZo.Shared.OrderAction.HEARTBEAT)
                Audit("BRIDGE_QUEUE " + SelriZo.Shared.TradeMessageJson.Serialize(message));
        }

        /// <summary>Empties the pending bridge queue.</summary>
        private void ClearBridgeQueue()
        {
            // Discards every pending message, heartbeats included. A message the pipe loop has
            // already taken out and holds in its unsent variable is not affected.
            Audit("CLEAR_BRIDGE_QUEUE");
            SelriZo.Shared.TradeMessage discarded;
            while (bridgeQueue.TryDequeue(out discarded)) { }
        }

        /// <summary>
        /// Binds the general loop to the main outbound pipe name and bridgeQueue.
        /// </summary>
        private void BridgePipeLoop(System.Threading.CancellationToken token)
        {
            BridgePipeLoop(token, PipeName, bridgeQueue);
        }

        /// <summary>
        /// Runs as a pipe client that only writes. Each pass of the outer loop is one connection
        /// attempt. Any exception other than cancellation leads to a 250 ms pause and another
        /// attempt, until the token is cancelled.
        /// </summary>
        private void BridgePipeLoop(System.Threading.CancellationToken token, string pipeName, ConcurrentQueue<SelriZo.Shared.TradeMessage> queue)
        {
            // A message whose write failed: it is sent first once the pipe is connected again.
            SelriZo.Shared.TradeMessage unsent = null;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // A new client stream is made for every attempt. The using blocks close both
                    // the writer and the pipe when the connection ends, however it ends.
                    using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out, PipeOptions.Asynchronous))
                    {
                        // If no server accepts within 1000 ms, a TimeoutException is thrown and
                        // handled below.
                        client.Connect(1000);
                        Audit("BRIDGE_PIPE_CONNECTED pipe=" + pipeName);
                        // Uses UTF-8 without a byte order mark and flushes after each write, so
                        // every line reaches the reader as soon as it is written.
                        using (var writer = new StreamWriter(client, new UTF8Encoding(false)) { AutoFlush = true })
                        {
                            while (!token.IsCancellationRequested && client.IsConnected)
                            {
                                // unsent is declared outside the connection loop, so a message
                                // whose write failed is carried over and sent first after the next
                                // successful connect.
                                SelriZo.Shared.TradeMessage message = unsent;
                                unsent = null;
                                if (message != null || queue.TryDequeue(out message))
                                {
                                    double ageMs;
                                    // Stale messages are dropped instead of being written. The
                                    // continue returns to the inner loop, which goes on to the
                                    // next queued message.
                                    if (IsBridgeMessageStale(message, MaxBridgeMessageAgeMs, out ageMs))
                                    {
                                        if (message.Action != SelriZo.Shared.OrderAction.HEARTBEAT)
                                            Audit("BRIDGE_STALE_DROP action=" + message.Action + " leaderOrder=" + message.LeaderOrderID + " ageMs=" + ageMs.ToString("0"));
                                        continue;
                                    }
                                    string line = SelriZo.Shared.TradeMessageJson.Serialize(message);
                                    // unsent is set before the write and cleared after it. If
                                    // WriteLine throws on a broken pipe, the message is still held
                                    // and is retried on the next connection, unless it has gone
                                    // stale by then.
                                    unsent = message;
                                    writer.WriteLine(line);
                                    unsent = null;
                                }
                                else
                                {
                                    // When the queue is empty the loop polls at 1 ms intervals.
                                    System.Threading.Thread.Sleep(1);
                                }
                            }
                        }
                    }
                }
                catch (TimeoutException)
                {
                    // A timeout means no server accepted within a second. The loop waits 250 ms
                    // and tries again without logging.
                    SleepBridgeReconnect(token);
                }
                catch (System.IO.IOException ex)
                {
                    // The busy-instance IO error is never logged. Other IO errors are logged at
                    // most once every 30 seconds: errors at 0 s, 10 s and 35 s produce entries at
                    // 0 s and 35 s only. A stored tick value of 0 means nothing has been logged
                    // yet.
                    if (!ex.Message.Contains("All pipe instances are busy"))
                    {
                        long now = DateTime.UtcNow.Ticks;
                        if (lastBridgePipeErrorTicks == 0 || TimeSpan.FromTicks(now - lastBridgePipeErrorTicks).TotalSeconds >= 30)
                        {
                            Audit("BRIDGE_PIPE_IO pipe=" + pipeName + " " + ex.Message);
                            lastBridgePipeErrorTicks = now;
                        }
                    }
                    SleepBridgeReconnect(token);
                }
                catch (ObjectDisposedException)
                {
                    SleepBridgeReconnect(token);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is the only exception that ends the loop.
                    break;
                }
                catch (Exception ex)
                {
                    Audit("BRIDGE_PIPE_ERROR pipe=" + pipeName + " " + ex.Message);
                    SleepBridgeReconnect(token);
                }
            }
        }

        /// <summary>
        /// Runs as a single-instance pipe server that only reads. Each pass of the outer loop
        /// serves one client connection. After that client disconnects, a fresh server instance
        /// waits for the next one.
        /// </summary>
        private void ReverseBridgePipeLoop(System.Threading.CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(ReversePipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                    {
                        // Blocks this worker until a client connects. Cancelling the token throws
                        // OperationCanceledException here, which ends the loop.
                        server.WaitForConnectionAsync(token).GetAwaiter().GetResult();
                        Audit("REVERSE_PIPE_CONNECTED pipe=" + ReversePipeName);
                        // Once connected, cancelling the token disposes the server, so a blocked
                        // ReadLine fails. The resulting exception leads to SleepBridgeReconnect,
                        // which returns at once because the token is cancelled, and then the while
                        // condition exits.
                        using (token.Register(() => { try { server.Dispose(); } catch { } }))
                        using (var reader = new StreamReader(server, new UTF8Encoding(false)))
                        {
                            while (!token.IsCancellationRequested && server.IsConnected)
                            {
                                string line = reader.ReadLine();
                                // ReadLine returns null when the client has closed its end.
                                // Breaking out disposes the server and starts a new wait for a
                                // connection.
                                if (line == null) break;
                                // Each line is checked on this worker thread. Only messages that
                                // pass are handed to the UI dispatcher.
                                ProcessReverseBridgeMessage(line);
                            }
                        }
                    }
                }
                catch (System.IO.IOException ex)
                {
                    if (!ex.Message.Contains("All pipe instances are busy"))
                    {
                        long now = DateTime.UtcNow.Ticks;
                        if (lastReversePipeErrorTicks == 0 || TimeSpan.FromTicks(now - lastReversePipeErrorTicks).TotalSeconds >= 30)
                        {
                            Audit("REVERSE_PIPE_IO " + ex.Message);
                            lastReversePipeErrorTicks = now;
                        }
                    }
                    SleepBridgeReconnect(token);
                }
                catch (ObjectDisposedException)
                {
                    SleepBridgeReconnect(token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Audit("REVERSE_PIPE_ERROR " + ex.Message);
                    SleepBridgeReconnect(token);
                }
            }
        }

        private void ProcessReverseBridgeMessage(string line)
        {
            // Reverse messages are acted on only when the add-on is active, config is loaded and
            // Quantower is the configured leader platform. Otherwise every line is dropped without
            // an audit.
            if (Volatile.Read(ref isActive) == 0 || config == null || config.LeaderPlatform != SelriZo.Shared.BridgeLeaderPlatform.Quantower)
                return;

            SelriZo.Shared.TradeMessage message;
            try
            {
                // A line that fails to deserialize is audited and dropped, and the connection
                // stays open for the next line.
                message = SelriZo.Shared.TradeMessageJson.Deserialize(line);
            }
            catch (Exception ex)
            {
                Audit("REVERSE_REJECT invalid_payload error=" + ex.Message);
                return;
            }

            // Only heartbeats pass while the control center is inactive.
            if (!isControlCenterActive && message.Action != SelriZo.Shared.OrderAction.HEARTBEAT)
                return;

            double reverseAgeMs;
            // Uses the same age limit as the outbound loop. A stale message is dropped, and only
            // non-heartbeat drops are logged with their age.
            if (IsBridgeMessageStale(message, MaxBridgeMessageAgeMs, out reverseAgeMs))
            {
                if (message.Action != SelriZo.Shared.OrderAction.HEARTBEAT)
                    Audit("REVERSE_STALE_DROP action=" + message.Action + " leaderOrder=" + message.LeaderOrderID + " ageMs=" + reverseAgeMs.ToString("0"));
                return;
            }

            if (message.Action != SelriZo.Shared.OrderAction.HEARTBEAT)
                Audit("REVERSE_RX " + SelriZo.Shared.TradeMessageJson.Serialize(message));
            // InvokeAsync is not awaited, so the pipe thread goes on reading. The messages are
            // then processed on the WPF dispatcher thread in the order they were posted.
            Application.Current.Dispatcher.InvokeAsync(() => ProcessExternalLeaderMessage(message));
        }

        private static void SleepBridgeReconnect(System.Threading.CancellationToken token)
        {
            // Waits 250 ms, or less if the token is cancelled. The cancellation exception is
            // swallowed, so callers return to their loop check.
            try { System.Threading.Tasks.Task.Delay(250, token).Wait(token); } catch { }
        }

        /// <summary>
        /// A message with no timestamp, a null message, or a maxAgeMs of 0 or less is never stale,
        /// so a zero limit turns the check off. For example, with maxAgeMs 500 and a timestamp 700
        /// ms old, ageMs is 700 and the message is stale. A timestamp in the future gives a
        /// negative age and passes.
        /// </summary>
        private static bool IsBridgeMessageStale(SelriZo.Shared.TradeMessage message, int maxAgeMs, out double ageMs)
        {
            ageMs = 0;
            if (message == null || message.TimestampTicks <= 0 || maxAgeMs <= 0)
                return false;

            ageMs = TimeSpan.FromTicks(DateTime.UtcNow.Ticks - message.TimestampTicks).TotalMilliseconds;
            return ageMs > maxAgeMs;
        }

        /// <summary>
        /// Accepts a null order or snapshot and fills in empty strings, zeros and MARKET instead.
        /// Quantity and prices come from the snapshot, not the order, so any cap applied in
        /// BuildLeaderOrderSnapshot is what gets sent. The OCO string travels in
        /// ParentLeaderOrderID.
        /// </summary>
        private SelriZo.Shared.TradeMessage CreateBridgeOrderMessage(SelriZo.Shared.OrderAction action, Order order, OrderSnapshot snapshot)
        {
            return new SelriZo.Shared.TradeMessage
            {
                MessageID = Guid.NewGuid().ToString("N"),
                Action = action,
                LeaderOrderID = LeaderOrderId(order),
                Instrument = order == null || order.Instrument == null ? string.Empty : order.Instrument.FullName,
                Side = order == null ? string.Empty : SideFromOrder(order.OrderAction),
                Quantity = snapshot == null ? 0 : snapshot.Quantity,
                OrderType = order == null ? SelriZo.Shared.TargetOrderType.MARKET : MapBridgeOrderType(order.OrderType),
                LimitPrice = snapshot == null ? 0 : snapshot.LimitPrice,
                StopPrice = snapshot == null ? 0 : snapshot.StopPrice,
                ParentLeaderOrderID = order == null || order.Oco == null ? string.Empty : order.Oco,
                PositionSizeSync = leaderNetPosition,
                TimestampTicks = DateTime.UtcNow.Ticks
            };
        }

        /// <summary>
        /// Caps only OCO orders that count as protective exits. Example: leader net +2.0 and an OCO
        /// sell stop of 3 make the order protective, protectiveQuantity becomes 2, and 3 is cut to
        /// 2 with an audit entry. When the position is flat no cap applies, because a
        /// protectiveQuantity of 0 is skipped.
        /// </summary>
        private OrderSnapshot BuildLeaderOrderSnapshot(Order order, double limitPrice, double stopPrice, int quantity, OrderState state)
        {
            int effectiveQuantity = quantity;
            if (order != null && !string.IsNullOrWhiteSpace(order.Oco) && IsProtectiveExitForCurrentLeaderPosition(order))
            {
                double currentNetPosition = GetCurrentLeaderNetPosition(order.Instrument);
                int protectiveQuantity = (int)Math.Floor(Math.Abs(currentNetPosition));
                if (protectiveQuantity > 0 && effectiveQuantity > protectiveQuantity)
                {
                    Audit("CAP_PROTECTIVE_ORDER_QTY order=" + LeaderOrderId(order) + " originalQty=" + effectiveQuantity.ToString(CultureInfo.InvariantCulture) + " cappedQty=" + protectiveQuantity.ToString(CultureInfo.InvariantCulture) + " leaderNetPosition=" + currentNetPosition.ToString("0.########", CultureInfo.InvariantCulture));
                    effectiveQuantity = protectiveQuantity;
                }
            }

            return new OrderSnapshot(order, limitPrice, stopPrice, effectiveQuantity, state);
        }

        /// <summary>
        /// Returns true for an order on the opposite side of a non-zero leader position whose
        /// quantity covers floor(|position|). Example: net -1.5 with a buy of 1 gives floor 1, and
        /// 1 ≥ 1 is true. Any side that IsBuySide does not accept is treated as a sell.
        /// </summary>
        private bool IsProtectiveExitForCurrentLeaderPosition(Order order)
        {
            if (order == null)
                return false;

            double currentNetPosition = GetCurrentLeaderNetPosition(order.Instrument);
            // A net position within 1e-7 of zero counts as flat, so no order is protective.
            if (Math.Abs(currentNetPosition) <= 1e-7)
                return false;

            bool isBuyOrder = IsBuySide(SideFromOrder(order.OrderAction));
            bool isSellOrder = !isBuyOrder;
            if (!(currentNetPosition > 0 && isSellOrder) && !(currentNetPosition < 0 && isBuyOrder))
                return false;

            int currentAbsQuantity = (int)Math.Floor(Math.Abs(currentNetPosition));
            return order.Quantity >= currentAbsQuantity;
        }

        private void CopySubmit(Order leaderOrder, OrderSnapshot snapshot)
        {
            // The mode is chosen on each call. Both paths apply the same follower and risk checks
            // and differ only in when the orders are sent.
            if (IsParallelSubmitEnabled())
            {
                CopySubmitParallel(leaderOrder, snapshot);
                return;
            }

            CopySubmitSequential(leaderOrder, snapshot);
        }

        /// <summary>
        /// Sends each follower's legs as soon as they pass the risk checks. committedMini starts at
        /// zero for each follower and grows with each accepted leg, so CanSubmitByRisk sees the
        /// earlier legs of the same leader order. Timing is audited only when it reaches 25 ms.
        /// </summary>
        private void CopySubmitSequential(Order leaderOrder, OrderSnapshot snapshot)
        {
            Stopwatch sw = Stopwatch.StartNew();
            string leaderOrderId = LeaderOrderId(leaderOrder);
            int followerCount = 0;
            int submittedLegCount = 0;
            foreach (Nt8FollowerAccountConfig follower in GetFollowers())
            {
                followerCount++;
                Stopwatch followerWatch = Stopwatch.StartNew();
                int submittedForThisFollower = 0;
                if (!follower.Enabled)
                {
                    Audit("SKIP account_copy_disabled follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId);
                    continue;
                }

                Account followerAccount = ResolveAccount(follower.AccountID);
                if (followerAccount == null)
                {
                    Audit("REJECT account_not_found follower=" + follower.AccountID);
                    continue;
                }
                if (IsRiskDisabled(follower))
                {
                    Audit("SKIP locked follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId);
                    continue;
                }
                double committedMini = 0d;
                IReadOnlyList<ScaledNt8Leg> legs = BuildScaledLegs(leaderOrder, snapshot, follower);
                foreach (ScaledNt8Leg rawLeg in legs)
                {
                    int adjustedQty;
                    // A leg refused by risk is skipped. On a new submit no existing follower order
                    // is cancelled.
                    if (!CanSubmitByRisk(follower, followerAccount, rawLeg.Instrument, SideFromOrder(leaderOrder.OrderAction), rawLeg.Quantity, leaderOrderId, out adjustedQty, committedMini))
                        continue;
                    if (adjustedQty != rawLeg.Quantity)
                    {
                        Audit("RISK_QTY_CAP follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " originalQty=" + rawLeg.Quantity + " adjustedQty=" + adjustedQty + " instrument=" + rawLeg.Instrument.FullName);
                        // The leg object is changed in place, so the capped quantity is also what
                        // SubmitFollowerLeg receives.
                        rawLeg.Quantity = adjustedQty;
                    }
                    if (rawLeg.Quantity <= 0)
                        continue;

                    // The contracts are added before the submit, so a leg whose submit fails still
                    // counts toward this follower's total for later legs.
                    committedMini += ToMiniContracts(rawLeg.Instrument, rawLeg.Quantity);
                    if (SubmitFollowerLeg(leaderOrder, snapshot, follower, followerAccount, rawLeg))
                    { submittedLegCount++; submittedForThisFollower++; }
                }
                followerWatch.Stop();
                if (followerWatch.ElapsedMilliseconds >= 25)
                    Audit("PERF_COPY_SUBMIT_FOLLOWER follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " submittedLegs=" + submittedForThisFollower + " elapsedMs=" + followerWatch.ElapsedMilliseconds);
            }

            sw.Stop();
            if (sw.ElapsedMilliseconds >= 25)
                Audit("PERF_COPY_SUBMIT leaderOrder=" + leaderOrderId + " followers=" + followerCount + " submittedLegs=" + submittedLegCount + " elapsedMs=" + sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Runs the same checks as the sequential path but only records FollowerSubmitPlans. The
        /// orders are sent together afterwards by SubmitPreparedFollowerLegsBatched, so every risk
        /// decision is made before any follower order goes out.
        /// </summary>
        private void CopySubmitParallel(Order leaderOrder, OrderSnapshot snapshot)
        {
            Stopwatch sw = Stopwatch.StartNew();
            string leaderOrderId = LeaderOrderId(leaderOrder);
            var submitPlans = new List<FollowerSubmitPlan>();
            int followerCount = 0;
            int plannedLegCount;

            foreach (Nt8FollowerAccountConfig follower in GetFollowers())
            {
                followerCount++;
                Stopwatch followerWatch = Stopwatch.StartNew();
                int plannedForThisFollower = 0;
                if (!follower.Enabled)
                {
                    Audit("SKIP account_copy_disabled follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId);
                    continue;
                }

                Account followerAccount = ResolveAccount(follower.AccountID);
                if (followerAccount == null)
                {
                    Audit("REJECT account_not_found follower=" + follower.AccountID);
                    continue;
                }
                if (IsRiskDisabled(follower))
                {
                    Audit("SKIP locked follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId);
                    continue;
                }

                double committedMini = 0d;
                IReadOnlyList<ScaledNt8Leg> legs = BuildScaledLegs(leaderOrder, snapshot, follower);
                foreach (ScaledNt8Leg rawLeg in legs)
                {
                    int adjustedQty;
                    if (!CanSubmitByRisk(follower, followerAccount, rawLeg.Instrument, SideFromOrder(leaderOrder.OrderAction), rawLeg.Quantity, leaderOrderId, out adjustedQty, committedMini))
                        continue;

                    if (adjustedQty != rawLeg.Quantity)
                    {
                        Audit("RISK_QTY_CAP follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " originalQty=" + rawLeg.Quantity + " adjustedQty=" + adjustedQty + " instrument=" + rawLeg.Instrument.FullName);
                        rawLeg.Quantity = adjustedQty;
                    }

                    if (rawLeg.Quantity <= 0)
                        continue;

                    committedMini += ToMiniContracts(rawLeg.Instrument, rawLeg.Quantity);

                    FollowerSubmitPlan plan = CreateFollowerSubmitPlan(leaderOrder, snapshot, follower, followerAccount, rawLeg);
                    // A null plan is not counted or submitted, although its contracts were already
                    // added to committedMini.
                    if (plan != null)
                    {
                        submitPlans.Add(plan);
                        plannedForThisFollower++;
                    }
                }

                followerWatch.Stop();
                if (followerWatch.ElapsedMilliseconds >= 25)
                    Audit("PERF_COPY_PLAN_FOLLOWER follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " plannedLegs=" + plannedForThisFollower + " elapsedMs=" + followerWatch.ElapsedMilliseconds);
            }

            // With nothing planned, the summary is audited only when slow. Once plans exist, it is
            // always audited.
            if (submitPlans.Count == 0)
            {
                sw.Stop();
                if (sw.ElapsedMilliseconds >= 25)
                    Audit("PERF_COPY_SUBMIT_PARALLEL leaderOrder=" + leaderOrderId + " followers=" + followerCount + " plannedLegs=0 submittedLegs=0 elapsedMs=" + sw.ElapsedMilliseconds);
                return;
            }

            plannedLegCount = submitPlans.Count;
            int submittedLegCount = SubmitPreparedFollowerLegsBatched(submitPlans, "PARALLEL_SUBMIT");
            sw.Stop();
            Audit("PERF_COPY_SUBMIT_PARALLEL leaderOrder=" + leaderOrderId + " followers=" + followerCount + " plannedLegs=" + plannedLegCount + " submittedLegs=" + submittedLegCount + " mode=account_batch elapsedMs=" + sw.ElapsedMilliseconds);
        }

        private void CopyModify(Order leaderOrder, OrderSnapshot snapshot)
        {
            // For a bracket order whose leader position is closed, every follower copy is
            // cancelled and the mapping is removed instead of being modified.
            if (ShouldSuppressClosedLeaderBracketOrder(leaderOrder))
            {
                Audit("SUPPRESS_FLAT_BRACKET_COPY_MODIFY order=" + LeaderOrderId(leaderOrder) + " leaderNetPosition=" + leaderNetPosition.ToString("0.########", CultureInfo.InvariantCulture));
                CopyCancel(leaderOrder);
                return;
            }

            foreach (Nt8FollowerAccountConfig follower in GetFollowers())
            {
                // Disabled followers are skipped without an audit entry, unlike in the submit
                // paths.
                if (!follower.Enabled)
                    continue;
                Account followerAccount = ResolveAccount(follower.AccountID);
                if (followerAccount == null)
                {
                    Audit("MODIFY_ACCOUNT_MISS follower=" + follower.AccountID + " leaderOrder=" + LeaderOrderId(leaderOrder));
                    continue;
                }
                if (IsRiskDisabled(follower))
                {
                    Audit("SKIP modify locked follower=" + follower.AccountID + " leaderOrder=" + LeaderOrderId(leaderOrder));
                    continue;
                }
                string leaderOrderId = LeaderOrderId(leaderOrder);
                FollowerOrderRef[] allRefs = ResolveMappedOrders(leaderOrderId, follower.AccountID).ToArray();
                // allRefs keeps every mapped follower order, including filled or cancelled ones,
                // while refs keeps only the working ones. The rebuild needs both.
                FollowerOrderRef[] refs = allRefs.Where(orderRef => orderRef.Order != null && IsWorkingState(orderRef.Order.OrderState)).ToArray();
                bool isProtectiveOrder = !string.IsNullOrWhiteSpace(leaderOrder.Oco) || IsProtectiveExitForCurrentLeaderPosition(leaderOrder);
                // Protective legs are capped to the follower's own position, using every mapped
                // ref. Entry legs are used as scaled.
                IReadOnlyList<ScaledNt8Leg> desiredLegs = isProtectiveOrder
                    ? CapProtectiveModifyLegsToFollowerPosition(leaderOrder, follower, followerAccount, leaderOrderId, BuildScaledLegs(leaderOrder, snapshot, follower), allRefs)
                    : BuildScaledLegs(leaderOrder, snapshot, follower);

                bool orderSetRebuildRequired = false;
                if (isProtectiveOrder)
                {
                    // The missing-bracket check runs only when the order set does not already need
                    // a rebuild.
                    orderSetRebuildRequired = RequiresNt8OrderSetRebuild(refs, desiredLegs);
                    if (!orderSetRebuildRequired && ShouldRebuildMissingWorkingBracketOrder(followerAccount, allRefs, refs, desiredLegs, leaderOrder, snapshot))
                    {
                        Audit("REBUILD_MISSING_WORKING_ORDER follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " mappedRefs=" + allRefs.Length + " desired=" + DescribeLegs(desiredLegs));
                        orderSetRebuildRequired = true;
                    }
                }

                if (orderSetRebuildRequired)
                {
                    Audit("REBUILD_ORDER_SET follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " desired=" + DescribeLegs(desiredLegs));
                    RebuildFollowerOrderSet(leaderOrder, snapshot, follower, followerAccount, leaderOrderId, allRefs, refs, desiredLegs);
                    // A rebuild handles this follower completely, so the ordinary modify pass
                    // below is skipped for it.
                    continue;
                }

                // Modifying an entry never creates follower orders. Without a working copy the
                // follower is left as it is.
                if (!isProtectiveOrder && refs.Length == 0)
                {
                    Audit("MODIFY_ENTRY_SKIPPED_NO_WORKING_ORDERS follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " mappedAllRefs=" + allRefs.Length);
                    continue;
                }

                double committedModifyMini = 0d;
                foreach (ScaledNt8Leg leg in desiredLegs)
                {
                    // Legs are matched to working orders by instrument, taking the first match. A
                    // leg with no working match is skipped here.
                    FollowerOrderRef existing = refs.FirstOrDefault(x => SameInstrument(x.Order.Instrument, leg.Instrument));
                    Order followerOrder = existing == null ? null : existing.Order;
                    if (followerOrder == null || !IsWorkingState(followerOrder.OrderState))
                        continue;

                    int adjustedQty;
                    // When risk refuses the leg and allows zero, the follower copy is cancelled.
                    // Otherwise the leg takes the allowed quantity and the modify goes ahead, and
                    // the cap check below then sees equal values.
                    if (!CanSubmitByRisk(follower, followerAccount, leg.Instrument, SideFromOrder(leaderOrder.OrderAction), leg.Quantity, leaderOrderId, out adjustedQty, committedModifyMini))
                    {
                        if (adjustedQty <= 0 && existing != null)
                        {
                            Audit("RISK_MODIFY_BLOCK_CANCEL follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " orderId=" + followerOrder.Id);
                            CancelFollowerRefs(leaderOrderId, new[] { existing }, "RISK_MODIFY_CANCEL");
                            continue;
                        }
                        leg.Quantity = adjustedQty;
                    }

                    if (adjustedQty != leg.Quantity)
                    {
                        Audit("RISK_QTY_CAP follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " originalQty=" + leg.Quantity + " adjustedQty=" + adjustedQty + " instrument=" + leg.Instrument.FullName);
                        leg.Quantity = adjustedQty;
                    }
                    if (leg.Quantity <= 0)
                    {
                        CancelFollowerRefs(leaderOrderId, new[] { existing }, "RISK_MODIFY_CANCEL");
                        continue;
                    }

                    committedModifyMini += ToMiniContracts(leg.Instrument, leg.Quantity);
                    try
                    {
                        // An exception is audited per leg, so the remaining legs and followers are
                        // still processed.
                        TryModifyFollowerOrder(existing, leaderOrderId, leg.Quantity, snapshot.LimitPrice, snapshot.StopPrice, "MODIFY");
                    }
                    catch (Exception ex)
                    {
                        Audit("MODIFY_ERROR follower=" + existing.FollowerAccountId + " leaderOrder=" + leaderOrderId + " error=" + ex.Message);
                    }
                }
            }
        }

        private void CopyCancel(Order leaderOrder)
        {
            // Resolves mapped orders across every follower account. Once they are cancelled, the
            // mapping entry is removed, so later events for this leader order find no follower
            // copies.
            IReadOnlyList<FollowerOrderRef> refs = ResolveMappedOrders(LeaderOrderId(leaderOrder));
            CancelFollowerRefs(LeaderOrderId(leaderOrder), refs, "CANCEL");
            List<FollowerOrderRef> removed;
            orderMap.TryRemove(MapKey(LeaderOrderId(leaderOrder)), out removed);
        }

        /// <summary>Rebuilds the follower order set for a leader order: modifies matching working orders,
        /// submits missing protective legs and cancels the remaining working orders.</summary>
        private void RebuildFollowerOrderSet(Order leaderOrder, OrderSnapshot snapshot, Nt8FollowerAccountConfig follower, Account followerAccount, string leaderOrderId, IReadOnlyList<FollowerOrderRef> allRefs, IReadOnlyList<FollowerOrderRef> workingRefs, IReadOnlyList<ScaledNt8Leg> desiredLegs)
        {
            // Protective status is worked out again here. Working refs are filtered once more, and
            // any leftover after the loop is cancelled.
            bool isProtectiveOrder = !string.IsNullOrWhiteSpace(leaderOrder.Oco) || IsProtectiveExitForCurrentLeaderPosition(leaderOrder);
            List<FollowerOrderRef> remainingWorkingRefs = (workingRefs ?? Array.Empty<FollowerOrderRef>())
                .Where(x => x != null && x.Order != null && IsWorkingState(x.Order.OrderState))
                .ToList();

            double committedRebuildMini = 0d;
            // Each desired leg uses up at most one working ref of its instrument. Example: working
            // ES and NQ orders with only ES desired means ES is modified and NQ is cancelled at
            // the end.
            foreach (ScaledNt8Leg leg in (desiredLegs ?? Array.Empty<ScaledNt8Leg>()))
            {
                if (leg == null || leg.Instrument == null || leg.Quantity <= 0)
                    continue;

                FollowerOrderRef match = remainingWorkingRefs.FirstOrDefault(x => SameInstrument(x.Order.Instrument, leg.Instrument));
                int adjustedQty;
                if (!CanSubmitByRisk(follower, followerAccount, leg.Instrument, SideFromOrder(leaderOrder.OrderAction), leg.Quantity, leaderOrderId, out adjustedQty, committedRebuildMini))
                {
                    // When risk allows zero, the matching order's follower OCO entry is removed,
                    // the order is cancelled, and it is taken out of the set so it is not
                    // cancelled twice.
                    if (adjustedQty <= 0 && match != null)
                    {
                        RemoveFollowerOco(leaderOrder, follower, match.Order.Instrument, "risk rebuild cancel");
                        CancelFollowerRefs(leaderOrderId, new[] { match }, "RISK_REBUILD_CANCEL");
                        remainingWorkingRefs.Remove(match);
                    }
                    continue;
                }

                if (adjustedQty != leg.Quantity)
                {
                    Audit("RISK_QTY_CAP follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " originalQty=" + leg.Quantity + " adjustedQty=" + adjustedQty + " instrument=" + leg.Instrument.FullName);
                    leg.Quantity = adjustedQty;
                }
                if (leg.Quantity <= 0)
                    continue;

                committedRebuildMini += ToMiniContracts(leg.Instrument, leg.Quantity);
                // A matched working order is modified in place and removed from the leftover set,
                // so it survives the cancel at the end.
                if (match != null)
                {
                    TryModifyFollowerOrder(match, leaderOrderId, leg.Quantity, snapshot.LimitPrice, snapshot.StopPrice, "REBUILD_MODIFY");
                    remainingWorkingRefs.Remove(match);
                    continue;
                }

                // Only protective legs are submitted fresh. A non-protective leg without a working
                // match is logged and skipped.
                if (!isProtectiveOrder)
                {
                    Audit("REBUILD_SUBMIT_BLOCKED_NON_PROTECTIVE follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId);
                    continue;
                }

                // When this instrument already has a non-working mapped order, its follower OCO
                // entry is removed before the new leg is submitted.
                if (HasNonWorkingRefForInstrument(allRefs, leg.Instrument))
                    RemoveFollowerOco(leaderOrder, follower, leg.Instrument, "stale non-working rebuild submit");

                SubmitFollowerLeg(leaderOrder, snapshot, follower, followerAccount, leg);
            }

            // Leftover working orders have their follower OCO entries removed first, and then they
            // are all cancelled in one call.
            foreach (FollowerOrderRef refOrder in remainingWorkingRefs)
                RemoveFollowerOco(leaderOrder, follower, refOrder.Order.Instrument, "stale rebuild cancel");

            CancelFollowerRefs(leaderOrderId, remainingWorkingRefs, "REBUILD_CANCEL");
        }

    }
}
