/*
 * Copies leader order activity onto follower accounts. Messages from an external leader go through
 * ProcessExternalLeaderMessage. Submits are scaled per follower, checked against risk, then either
 * queued as deferred bracket legs or built into FollowerSubmitPlan objects that are submitted
 * together in batches. Modifies resize or cancel the follower orders mapped to the leader order,
 * and cancels drop queued legs and mapped orders. Helpers for an NT8 leader build or submit
 * follower orders from a leader Order plus an OrderSnapshot, and cap protective exits to the
 * follower's real position. Shared state includes orderMap, deferredBracketLegs (guarded by
 * deferredLock), the leader net-position fields and a cached license status.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NinjaTrader.Cbi;
using NinjaTrader.Gui.NinjaScript;
using NinjaTrader.NinjaScript;
using SelriZo.Shared;

namespace NinjaTrader.NinjaScript.AddOns
{
    public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>
        /// Returns true when any reference in the list points to an order on the given instrument
        /// that IsWorkingState does not treat as working; a null list, a null instrument or an
        /// empty list all give false.
        /// </summary>
        private bool HasNonWorkingRefForInstrument(IReadOnlyList<FollowerOrderRef> refs, Instrument instrument)
        {
            if (refs == null || instrument == null)
                return false;

            // Null references, null orders and orders without an instrument are skipped, so they
            // can never make the result true.
            return refs.Any(x =>
                x != null &&
                x.Order != null &&
                x.Order.Instrument != null &&
                SameInstrument(x.Order.Instrument, instrument) &&
                !IsWorkingState(x.Order.OrderState));
        }

        /// <summary>
        /// Returns true when the follower order already has the requested values or a change
        /// request was sent, and false when there is no working order or the change throws. The
        /// caller can use false to fall back to another action.
        /// </summary>
        private bool TryModifyFollowerOrder(
            FollowerOrderRef orderRef,
            string leaderOrderId,
            int quantity,
            double limitPrice,
            double stopPrice,
            string auditPrefix)
        {
            // The null check on orderRef here means orderRef is non-null everywhere below,
            // including in the catch block.
            var copiedOrder = orderRef == null ? null : orderRef.Order;
            if (copiedOrder == null || !IsWorkingState(copiedOrder.OrderState))
                return false;

            try
            {
                // Skips the Change call when quantity and both prices already match within
                // tolerance, so no redundant modification goes to the broker; this still counts as
                // success.
                if (OrderAlreadyMatches(copiedOrder, quantity, limitPrice, stopPrice))
                {
                    Audit(auditPrefix +
                          "_NOOP follower=" + orderRef.FollowerAccountId +
                          " leaderOrder=" + leaderOrderId +
                          " copiedOrder=" + copiedOrder.Id +
                          " instrument=" + copiedOrder.Instrument.FullName +
                          " qty=" + quantity.ToString() +
                          " limit=" + limitPrice.ToString() +
                          " stop=" + stopPrice.ToString());
                    return true;
                }

                // In NinjaTrader a change is requested by setting the *Changed properties and then
                // calling Account.Change. All three are set every time, so a price the caller
                // passes unchanged is still sent as given.
                copiedOrder.QuantityChanged = quantity;
                copiedOrder.LimitPriceChanged = limitPrice;
                copiedOrder.StopPriceChanged = stopPrice;
                copiedOrder.Account.Change(new[] { copiedOrder });

                Audit(auditPrefix +
                      " follower=" + orderRef.FollowerAccountId +
                      " leaderOrder=" + leaderOrderId +
                      " copiedOrder=" + copiedOrder.Id +
                      " instrument=" + copiedOrder.Instrument.FullName +
                      " qty=" + copiedOrder.QuantityChanged +
                      " limit=" + limitPrice.ToString() +
                      " stop=" + stopPrice.ToString());
                return true;
            }
            catch (Exception ex)
            {
                Audit(auditPrefix + "_ERROR follower=" + orderRef.FollowerAccountId +
                      " leaderOrder=" + leaderOrderId +
                      " error=" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// For two-leg live protective orders, prefer actual follower exposure over leader quantity scaling.
        /// </summary>
        private IReadOnlyList<ScaledNt8Leg> CapProtectiveModifyLegsToFollowerPosition(
            Order leaderOrder,
            Nt8FollowerAccountConfig follower,
            Account followerAccount,
            string leaderOrderId,
            IReadOnlyList<ScaledNt8Leg> desiredLegs,
            IReadOnlyList<FollowerOrderRef> mappedRefs)
        {
            // Any missing input returns the desired legs untouched, or an empty list when those
            // are null, so callers always get a non-null list.
            if (leaderOrder == null || follower == null || followerAccount == null || desiredLegs == null || desiredLegs.Count == 0)
                return desiredLegs ?? Array.Empty<ScaledNt8Leg>();
            // Only OCO orders that IsProtectiveExitForCurrentLeaderPosition accepts are capped;
            // entries and stand-alone orders keep the scaled leader quantity.
            if (string.IsNullOrWhiteSpace(leaderOrder.Oco) || !IsProtectiveExitForCurrentLeaderPosition(leaderOrder))
                return desiredLegs;

            // A buy exit closes short exposure, so it is matched against follower short positions;
            // a sell exit is matched against longs.
            var isBuyExit = IsBuySide(SideFromOrder(leaderOrder.OrderAction));
            var actualLegs = BuildProtectiveLegsFromFollowerPositions(followerAccount, desiredLegs, isBuyExit);
            // When the follower holds matching positions, those legs replace the desired ones
            // outright. Example: desired 3 contracts, follower actually long 2 on a sell exit, so
            // the result is one leg of 2.
            if (actualLegs.Count > 0)
            {
                if (!LegSetsEquivalent(desiredLegs, actualLegs))
                {
                    Audit("PROTECTIVE_QTY_POSITION_SYNC follower=" + follower.AccountID +
                          " leaderOrder=" + leaderOrderId +
                          " desired=" + DescribeLegs(desiredLegs) +
                          " actual=" + DescribeLegs(actualLegs));
                }
                return actualLegs;
            }

            // A flat follower gets no protective legs at all, so no stop or target is placed
            // without exposure behind it.
            Audit("PROTECTIVE_QTY_NO_POSITION follower=" + follower.AccountID +
                  " leaderOrder=" + leaderOrderId +
                  " desired=" + DescribeLegs(desiredLegs));
            return Array.Empty<ScaledNt8Leg>();
        }

        /// <summary>
        /// Builds one leg per open follower position that belongs to the same contract family as
        /// any desired leg and sits on the side the exit closes. The leg uses the position's own
        /// instrument and its full quantity.
        /// </summary>
        private IReadOnlyList<ScaledNt8Leg> BuildProtectiveLegsFromFollowerPositions(
            Account followerAccount,
            IReadOnlyList<ScaledNt8Leg> desiredLegs,
            bool isBuyExit)
        {
            if (followerAccount == null || desiredLegs == null || desiredLegs.Count == 0)
                return Array.Empty<ScaledNt8Leg>();
            var result = new List<ScaledNt8Leg>(desiredLegs.Count);

            foreach (Position position in followerAccount.Positions)
            {
                // Flat positions and positions with no quantity are ignored, so they never produce
                // a zero-size leg.
                if (position == null || position.Instrument == null || position.MarketPosition == MarketPosition.Flat || position.Quantity <= 0)
                    continue;
                if (!desiredLegs.Any(leg => leg != null && leg.Instrument != null && SameContractFamily(position.Instrument, leg.Instrument)))
                    continue;

                var signedQty = SignedPositionSize(position.MarketPosition, position.Quantity);
                // A positive signed size (long) is only closed by a sell exit and a negative one
                // by a buy exit. Example: isBuyExit true, follower short 4, signedQty -4, so a
                // 4-lot leg is added.
                if ((signedQty > 0 && !isBuyExit) || (signedQty < 0 && isBuyExit))
                    result.Add(new ScaledNt8Leg(position.Instrument, position.Quantity));
            }

            return result;
        }

        /// <summary>
        /// Compares two leg lists regardless of order; null lists count as empty. Each left leg
        /// only needs some right leg with the same instrument and quantity, and right legs are not
        /// consumed by a match.
        /// </summary>
        private static bool LegSetsEquivalent(IReadOnlyList<ScaledNt8Leg> left, IReadOnlyList<ScaledNt8Leg> right)
        {
            left = left ?? Array.Empty<ScaledNt8Leg>();
            right = right ?? Array.Empty<ScaledNt8Leg>();
            if (left.Count != right.Count)
                return false;

            foreach (var leg in left)
            {
                // A left leg with no instrument cannot be compared, so the sets are reported as
                // different, which makes the caller log a sync.
                if (leg == null || leg.Instrument == null)
                    return false;
                if (!right.Any(other => other != null && other.Instrument != null &&
                                        SameInstrument(other.Instrument, leg.Instrument) &&
                                        other.Quantity == leg.Quantity))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Quantities must match exactly, while prices may differ by up to 1e-7 so that double
        /// rounding does not count as a real price change.
        /// </summary>
        private static bool OrderAlreadyMatches(Order order, int quantity, double limitPrice, double stopPrice)
        {
            if (order == null)
                return false;
            return order.Quantity == quantity &&
                   Math.Abs(order.LimitPrice - limitPrice) <= .0000001 &&
                   Math.Abs(order.StopPrice - stopPrice) <= .0000001;
        }

        /// <summary>
        /// Decides whether an OCO order should be ignored because the leader is already flat.
        /// Non-OCO orders and a non-flat leader are never suppressed.
        /// </summary>
        private bool ShouldSuppressClosedLeaderBracketOrder(Order order)
        {
            if (order == null || string.IsNullOrWhiteSpace(order.Oco))
                return false;
            if (Math.Abs(GetCurrentLeaderNetPosition(order.Instrument)) > .0000001)
                return false;
            // When the leader is flat and the last remembered non-flat position is also zero,
            // every OCO order is suppressed.
            if (Math.Abs(lastNonFlatLeaderNetPosition) < .0000001)
                return true;

            // Otherwise only orders on the closing side of the last position are suppressed.
            // Example: last position +2, now flat, so a sell stop is suppressed and a buy limit is
            // not.
            var isBuyOrder = IsBuySide(SideFromOrder(order.OrderAction));
            return (lastNonFlatLeaderNetPosition > 0 && !isBuyOrder) ||
                   (lastNonFlatLeaderNetPosition < 0 && isBuyOrder);
        }

        /// <summary>
        /// Resolves the leader position in order of precedence: the live NT8 leader account when
        /// one is configured and resolvable, then the per-instrument value stored under the
        /// instrument's FullName, then the single leaderNetPosition value.
        /// </summary>
        private double GetCurrentLeaderNetPosition(Instrument instrument)
        {
            if (config != null && config.LeaderPlatform == BridgeLeaderPlatform.NT8)
            {
                var leader = ResolveAccount(config.LeaderAccount);
                // If the configured NT8 leader account cannot be resolved, the lookup falls
                // through to the stored values instead of returning zero.
                if (leader != null && instrument != null)
                    return GetNetPosition(leader, instrument);
            }

            double externalSize;
            if (instrument != null && nt8LeaderNetPositionsByInstrument.TryGetValue(instrument.FullName, out externalSize))
                return externalSize;

            return leaderNetPosition;
        }

        /// <summary>
        /// Routes each external leader action to its handler; actions not listed are ignored
        /// without logging.
        /// </summary>
        private void ProcessExternalLeaderMessage(TradeMessage message)
        {
            switch (message.Action)
            {
                case SelriZo.Shared.OrderAction.SUBMIT:
                    // A submit carrying a position snapshot updates leader position state before
                    // the copy. A value within 1e-7 of zero is treated as no snapshot, so only
                    // STATE_SYNC can record a flat leader.
                    if (Math.Abs(message.PositionSizeSync) > 1e-7)
                        ApplyExternalLeaderPositionSync(message);
                    CopyExternalSubmit(message);
                    break;
                case SelriZo.Shared.OrderAction.MODIFY:
                    CopyExternalModify(message);
                    break;
                case SelriZo.Shared.OrderAction.CANCEL:
                    CopyExternalCancel(message);
                    break;
                case SelriZo.Shared.OrderAction.STATE_SYNC:
                    ApplyExternalLeaderPositionSync(message);
                    break;
                case SelriZo.Shared.OrderAction.FLATTEN:
                    // Queued bracket legs are cleared first so none can be released once the
                    // flatten has run.
                    lock (deferredLock) { deferredBracketLegs.Clear(); }
                    // Working follower orders are cancelled before positions are flattened, so
                    // resting orders cannot fill after the positions are closed.
                    CancelFollowerOrders("External leader flatten.");
                    FlattenFollowers("External leader flatten.");
                    // Resets the exposure-tracking flags and marks flat cleanup as already sent.
                    // Interlocked keeps each write atomic for readers on other threads.
                    Interlocked.Exchange(ref externalLeaderHadExposure, 0);
                    Interlocked.Exchange(ref externalLeaderFlatSinceTicks, 0L);
                    Interlocked.Exchange(ref externalLeaderFlatCleanupSent, 1);
                    break;
            }
        }

        /// <summary>
        /// Overwrites the single leaderNetPosition value whatever the instrument, records the value
        /// per instrument when a name is present, and then passes it on to
        /// TrackExternalLeaderExposure.
        /// </summary>
        private void ApplyExternalLeaderPositionSync(TradeMessage message)
        {
            if (message == null)
                return;

            leaderNetPosition = message.PositionSizeSync;
            if (!string.IsNullOrWhiteSpace(message.Instrument))
                externalLeaderNetPositionsByInstrument[message.Instrument] = message.PositionSizeSync;
            TrackExternalLeaderExposure(message.PositionSizeSync);
        }

        /// <summary>
        /// Plans follower orders for an external leader submit and sends all of them in one batched
        /// call after every follower has been processed. Nothing is copied when the license check
        /// fails.
        /// </summary>
        private void CopyExternalSubmit(TradeMessage message)
        {
            if (!IsLicensedForCopy("external_leader_submit", message.Instrument))
                return;

            var perf = Stopwatch.StartNew();
            var batches = new List<FollowerSubmitPlan>();
            var followerCount = 0;
            // followerCount includes disabled and risk-disabled followers; it is used only in the
            // performance audit.
            foreach (var follower in GetFollowers())
            {
                followerCount++;
                if (!follower.Enabled || IsRiskDisabled(follower))
                    continue;

                var account = ResolveAccount(follower.AccountID);
                if (account == null)
                {
                    Audit("REVERSE_REJECT account_not_found follower=" + follower.AccountID);
                    continue;
                }

                // Running mini-contract total already planned for this follower in this message.
                // It is passed to CanSubmitByRisk so later legs are checked with earlier ones
                // counted.
                double submitMini = 0;
                foreach (var leg in BuildScaledLegs(message, follower))
                {
                    int adjustedQty;
                    if (!CanSubmitByRisk(follower, account, leg.Instrument, message.Side, leg.Quantity, message.LeaderOrderID, out adjustedQty, submitMini))
                        continue;

                    // The risk cap is written back into the leg object itself, so later steps and
                    // the submit plan use the reduced quantity.
                    if (adjustedQty != leg.Quantity)
                    {
                        Audit("RISK_QTY_CAP follower=" + follower.AccountID +
                              " leaderOrder=" + message.LeaderOrderID +
                              " originalQty=" + leg.Quantity +
                              " adjustedQty=" + adjustedQty +
                              " instrument=" + leg.Instrument.FullName);
                        leg.Quantity = adjustedQty;
                    }
                    if (leg.Quantity <= 0)
                        continue;

                    // The total grows before the deferral check, so deferred legs still count
                    // against this follower's risk budget for later legs.
                    submitMini += ToMiniContracts(leg.Instrument, leg.Quantity);
                    // A leg of a child order is queued, not submitted, while the follower is flat
                    // on that instrument, so a bracket exit does not rest before the entry has
                    // built a position.
                    if (!string.IsNullOrWhiteSpace(message.ParentLeaderOrderID) &&
                        Math.Abs(GetNetPosition(account, leg.Instrument)) <= 1e-7)
                    {
                        lock (deferredLock)
                        {
                            deferredBracketLegs.Add(new DeferredBracketLeg(message, follower, account, leg));
                        }
                        Audit("DEFERRED_BRACKET_QUEUE follower=" + follower.AccountID +
                              " leaderOrder=" + message.LeaderOrderID +
                              " instrument=" + leg.Instrument.FullName);
                        continue;
                    }
                    var plan = CreateExternalFollowerSubmitPlan(message, follower, account, leg);
                    if (plan != null)
                        batches.Add(plan);
                }
            }

            // All planned legs go out together; the returned count is what the performance audit
            // reports as submitted, next to plannedLegs.
            var preparedSubmitted = SubmitPreparedFollowerLegsBatched(batches, "REVERSE_PARALLEL_SUBMIT");

            perf.Stop();
            Audit("PERF_REVERSE_SUBMIT_PARALLEL leaderOrder=" + message.LeaderOrderID +
                  " followers=" + followerCount +
                  " plannedLegs=" + batches.Count +
                  " submittedLegs=" + preparedSubmitted +
                  " mode=account_batch" +
                  " elapsedMs=" + perf.ElapsedMilliseconds);
        }

        /// <summary>
        /// Caches the license result for 60 seconds. Example: validated at time t, a call 45 s
        /// later uses the cache and one 61 s later validates again. A failed result is cached the
        /// same way, so a block lasts until the next validation.
        /// </summary>
        private bool IsLicensedForCopy(string context, string instrument)
        {
            var now = DateTime.UtcNow.Ticks;
            // Volatile reads and writes let threads share the cache without a lock; two threads
            // may both revalidate at the same moment.
            var cached = Volatile.Read(ref cachedLicenseStatus);
            if (cached == null || TimeSpan.FromTicks(now - Volatile.Read(ref cachedLicenseTimeTicks)).TotalSeconds > 60)
            {
                cached = SelriZoLicense.Validate();
                Volatile.Write(ref cachedLicenseTimeTicks, now);
                Volatile.Write(ref cachedLicenseStatus, cached);
            }
            if (cached.IsValid)
                return true;
            Audit("LICENSE_BLOCK context=" + context + " instrument=" + instrument + " reason=" + cached.Reason);
            return false;
        }

        /// <summary>
        /// Applies an external leader modify to every working follower order mapped to the leader
        /// order. Each order's quantity is rescaled and risk-checked, prices come from the message,
        /// and the order is cancelled when no quantity is left.
        /// </summary>
        private void CopyExternalModify(TradeMessage message)
        {
            foreach (var follower in GetFollowers())
            {
                if (!follower.Enabled || IsRiskDisabled(follower))
                    continue;

                var account = ResolveAccount(follower.AccountID);
                if (account == null)
                    continue;

                // Only orders still working are touched; filled or cancelled copies under the same
                // leader ID are skipped.
                var mapped = ResolveMappedOrders(message.LeaderOrderID, follower.AccountID).Where(orderRef => orderRef.Order != null && IsWorkingState(orderRef.Order.OrderState)).ToArray();
                var legs = BuildScaledLegs(message, follower);

                double modifyMini = 0;
                foreach (var orderRef in mapped)
                {
                    var copiedOrder = orderRef.Order;
                    // The target quantity is the sum of all scaled legs on this order's
                    // instrument; it is 0 when none match, which later cancels the order.
                    var desiredQty = legs.Where(leg => SameInstrument(leg.Instrument, copiedOrder.Instrument)).Sum(leg => leg.Quantity);
                    int adjustedQty;
                    // When risk refuses the modify, a zero or negative allowance cancels the copy,
                    // and a positive one replaces the target quantity.
                    if (!CanSubmitByRisk(follower, account, copiedOrder.Instrument, message.Side, desiredQty, message.LeaderOrderID, out adjustedQty, modifyMini))
                    {
                        if (adjustedQty <= 0)
                        {
                            Audit("REVERSE_MODIFY_BLOCK_CANCEL follower=" + follower.AccountID +
                                  " leaderOrder=" + message.LeaderOrderID +
                                  " orderId=" + copiedOrder.Id);
                            try { account.Cancel(new[] { copiedOrder }); }
                            catch (Exception ex) { Audit("REVERSE_MODIFY_CANCEL_ERROR follower=" + follower.AccountID + " error=" + ex.Message); }
                            continue;
                        }
                        desiredQty = adjustedQty;
                    }

                    // Covers the case where risk approves but still reduces the quantity.
                    if (adjustedQty != desiredQty)
                    {
                        Audit("RISK_QTY_CAP follower=" + follower.AccountID +
                              " leaderOrder=" + message.LeaderOrderID +
                              " originalQty=" + desiredQty +
                              " adjustedQty=" + adjustedQty +
                              " instrument=" + copiedOrder.Instrument.FullName);
                        desiredQty = adjustedQty;
                    }

                    // A target of zero cannot be sent as a modify, so the follower order is
                    // cancelled instead.
                    if (desiredQty <= 0)
                    {
                        try { account.Cancel(new[] { copiedOrder }); }
                        catch (Exception ex) { Audit("REVERSE_MODIFY_CANCEL_ERROR follower=" + follower.AccountID + " error=" + ex.Message); }
                        continue;
                    }

                    // Counted before the change is attempted, so a failed change still uses up
                    // risk budget for the follower's later orders in this loop.
                    modifyMini += ToMiniContracts(copiedOrder.Instrument, desiredQty);

                    try
                    {
                        // Both prices come from the message for every mapped order, whatever the
                        // order type.
                        copiedOrder.QuantityChanged = desiredQty;
                        copiedOrder.LimitPriceChanged = message.LimitPrice;
                        copiedOrder.StopPriceChanged = message.StopPrice;
                        copiedOrder.Account.Change(new[] { copiedOrder });
                        Audit("REVERSE_MODIFY follower=" + follower.AccountID +
                              " leaderOrder=" + message.LeaderOrderID +
                              " copiedOrder=" + copiedOrder.Id +
                              " qty=" + desiredQty +
                              " limit=" + message.LimitPrice.ToString() +
                              " stop=" + message.StopPrice.ToString());
                    }
                    catch (Exception ex)
                    {
                        Audit("REVERSE_MODIFY_ERROR follower=" + follower.AccountID +
                              " leaderOrder=" + message.LeaderOrderID +
                              " error=" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Drops queued bracket legs belonging to this leader order or having it as their parent,
        /// so cancelling an entry also discards its pending exits. It then cancels the mapped
        /// follower orders and removes the mapping. IDs are compared case-insensitively.
        /// </summary>
        private void CopyExternalCancel(TradeMessage message)
        {
            lock (deferredLock)
            {
                deferredBracketLegs.RemoveAll(leg =>
                    leg.Message.LeaderOrderID.Equals(message.LeaderOrderID, StringComparison.OrdinalIgnoreCase) ||
                    (!string.IsNullOrEmpty(leg.Message.ParentLeaderOrderID) && leg.Message.ParentLeaderOrderID.Equals(message.LeaderOrderID, StringComparison.OrdinalIgnoreCase)));
            }
            var refs = ResolveMappedOrders(message.LeaderOrderID);
            CancelFollowerRefs(message.LeaderOrderID, refs, "REVERSE_CANCEL");
            List<FollowerOrderRef> ignored;
            // The map entry is removed after the cancels are issued, so later messages for this
            // leader order find no follower orders.
            orderMap.TryRemove(MapKey(message.LeaderOrderID), out ignored);
        }

        /// <summary>
        /// Submits one external leg on the WPF UI dispatcher. When called from another thread the
        /// work is queued and the method returns before the order exists, so errors are only
        /// audited inside the delegate.
        /// </summary>
        private void SubmitExternalLeg(TradeMessage message, Nt8FollowerAccountConfig follower, Account followerAccount, ScaledNt8Leg leg)
        {
            if (leg.Quantity <= 0)
                return;

            Action action = delegate
            {
                try
                {
                    // Time in force is always Day for external copies. The order name is the copy
                    // prefix plus the leader order ID, and the OCO comes from
                    // BuildExternalFollowerOco.
                    var order = followerAccount.CreateOrder(
                        leg.Instrument,
                        MapNt8Action(message.Side),
                        MapNt8OrderType(message.OrderType),
                        TimeInForce.Day,
                        leg.Quantity,
                        message.LimitPrice,
                        message.StopPrice,
                        BuildExternalFollowerOco(message, follower, leg.Instrument),
                        "QTB_NT8_COPY|EXT|" + message.LeaderOrderID,
                        null);
                    // Only the Submit call is timed, not order creation; RememberLocalSubmitMs
                    // keeps the time per order.
                    var submitTimer = Stopwatch.StartNew();
                    followerAccount.Submit(new[] { order });
                    submitTimer.Stop();
                    RememberLocalSubmitMs(order, submitTimer.Elapsed.TotalMilliseconds);
                    // The mapping is stored only after Submit returns, so a failed submit leaves
                    // no mapping for later modify or cancel messages.
                    StoreMapping(message.LeaderOrderID, follower.AccountID, order);
                    Audit("REVERSE_SUBMIT follower=" + follower.AccountID +
                          " leaderOrder=" + message.LeaderOrderID +
                          " copiedOrder=" + order.Id +
                          " instrument=" + leg.Instrument.FullName +
                          " qty=" + leg.Quantity +
                          " type=" + message.OrderType.ToString() +
                          " submitMs=" + submitTimer.ElapsedMilliseconds);
                }
                catch (Exception ex)
                {
                    Audit("REVERSE_SUBMIT_ERROR follower=" + follower.AccountID +
                          " leaderOrder=" + message.LeaderOrderID +
                          " error=" + ex.Message);
                }
            };

            // Runs inline when already on the dispatcher thread, which avoids queuing behind work
            // the current call may be waiting on.
            if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                action();
                return;
            }

            System.Windows.Application.Current.Dispatcher.InvokeAsync(action);
        }

        /// <summary>
        /// Creates the external follower order but does not submit it, returning a plan for the
        /// batched submit. Invalid input or a CreateOrder failure returns null, and the caller
        /// skips it.
        /// </summary>
        private FollowerSubmitPlan CreateExternalFollowerSubmitPlan(
            TradeMessage message,
            Nt8FollowerAccountConfig follower,
            Account followerAccount,
            ScaledNt8Leg leg)
        {
            if (message == null || follower == null || followerAccount == null || leg == null || leg.Instrument == null || leg.Quantity <= 0)
                return null;

            try
            {
                var order = followerAccount.CreateOrder(
                    leg.Instrument,
                    MapNt8Action(message.Side),
                    MapNt8OrderType(message.OrderType),
                    TimeInForce.Day,
                    leg.Quantity,
                    message.LimitPrice,
                    message.StopPrice,
                    BuildExternalFollowerOco(message, follower, leg.Instrument),
                    "QTB_NT8_COPY|EXT|" + message.LeaderOrderID,
                    null);

                return new FollowerSubmitPlan(
                    message.LeaderOrderID,
                    follower.AccountID,
                    followerAccount,
                    order,
                    leg.Instrument.FullName,
                    leg.Quantity,
                    message.OrderType.ToString());
            }
            catch (Exception ex)
            {
                Audit("REVERSE_SUBMIT_PLAN_ERROR follower=" + follower.AccountID +
                      " leaderOrder=" + message.LeaderOrderID +
                      " error=" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Copies an NT8 leader order to one follower right away. Action, order type and time in
        /// force come from the leader order, while prices come from the snapshot, so the follower
        /// uses the prices captured in that snapshot. Returns true only after Submit succeeds and
        /// the mapping is stored.
        /// </summary>
        private bool SubmitFollowerLeg(Order leaderOrder, OrderSnapshot snapshot, Nt8FollowerAccountConfig follower, Account followerAccount, ScaledNt8Leg leg)
        {
            // Zero-quantity legs are audited and reported as not submitted, not treated as errors.
            if (leg.Quantity <= 0)
            {
                Audit("SKIP zero_qty follower=" + follower.AccountID + " leaderOrder=" + LeaderOrderId(leaderOrder));
                return false;
            }

            var leaderOrderId = LeaderOrderId(leaderOrder);
            // The OCO is built for each follower and instrument so the follower's legs are linked
            // only to each other.
            var oco = BuildFollowerOco(leaderOrder, follower, leg.Instrument);
            try
            {
                var order = followerAccount.CreateOrder(
                    leg.Instrument,
                    leaderOrder.OrderAction,
                    leaderOrder.OrderType,
                    leaderOrder.TimeInForce,
                    leg.Quantity,
                    snapshot.LimitPrice,
                    snapshot.StopPrice,
                    oco,
                    "QTB_NT8_COPY|" + leaderOrderId,
                    null);

                var submitTimer = Stopwatch.StartNew();
                followerAccount.Submit(new[] { order });
                submitTimer.Stop();
                RememberLocalSubmitMs(order, submitTimer.Elapsed.TotalMilliseconds);
                StoreMapping(leaderOrderId, follower.AccountID, order);
                Audit("SUBMIT follower=" + follower.AccountID +
                      " leaderOrder=" + leaderOrderId +
                      " copiedOrder=" + order.Id +
                      " instrument=" + leg.Instrument.FullName +
                      " qty=" + leg.Quantity +
                      " type=" + leaderOrder.OrderType.ToString() +
                      " submitMs=" + submitTimer.ElapsedMilliseconds);
                return true;
            }
            catch (Exception ex)
            {
                Audit("SUBMIT_ERROR follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " error=" + ex.Message);
                Print("NT8 account copier submit error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Same order construction as SubmitFollowerLeg, but the order is returned in a plan for
        /// the batched submit. Zero quantity or a creation failure returns null, and a failure is
        /// also printed to the output window.
        /// </summary>
        private FollowerSubmitPlan CreateFollowerSubmitPlan(Order leaderOrder, OrderSnapshot snapshot, Nt8FollowerAccountConfig follower, Account followerAccount, ScaledNt8Leg leg)
        {
            if (leg.Quantity <= 0)
            {
                Audit("SKIP zero_qty follower=" + follower.AccountID + " leaderOrder=" + LeaderOrderId(leaderOrder));
                return null;
            }

            var leaderOrderId = LeaderOrderId(leaderOrder);
            var oco = BuildFollowerOco(leaderOrder, follower, leg.Instrument);
            try
            {
                var order = followerAccount.CreateOrder(
                    leg.Instrument,
                    leaderOrder.OrderAction,
                    leaderOrder.OrderType,
                    leaderOrder.TimeInForce,
                    leg.Quantity,
                    snapshot.LimitPrice,
                    snapshot.StopPrice,
                    oco,
                    "QTB_NT8_COPY|" + leaderOrderId,
                    null);

                return new FollowerSubmitPlan(
                    leaderOrderId,
                    follower.AccountID,
                    followerAccount,
                    order,
                    leg.Instrument.FullName,
                    leg.Quantity,
                    leaderOrder.OrderType.ToString());
            }
            catch (Exception ex)
            {
                Audit("SUBMIT_PLAN_ERROR follower=" + follower.AccountID +
                      " leaderOrder=" + leaderOrderId +
                      " error=" + ex.Message);
                Print("NT8 account copier submit plan error: " + ex.Message);
                return null;
            }
        }
    }
}
