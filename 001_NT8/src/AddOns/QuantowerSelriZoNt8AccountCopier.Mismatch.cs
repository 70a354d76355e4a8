/*
 * Checks follower NT8 accounts against the leader's net positions and reconciles any difference,
 * and it also carries out commands sent from the Control Center. A periodic check collects the
 * leader's signed positions and turns them into per-follower instrument targets, adding zero
 * targets for follower positions the leader does not hold. When mini/micro optimization is on,
 * each contract family collapses into a single target. Each target's delta must stay unchanged for
 * a stable period before the code alerts, waits for manual approval, or force-synchronizes the
 * account. The ignore and synchronize commands edit the same three keyed dictionaries that the
 * check reads: ignoredMismatches, pendingMismatchAlerts and mismatchFirstSeen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;
using SelriZo.Shared;

namespace NinjaTrader.NinjaScript.AddOns
{
    public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>
        /// Every command is audited before dispatch, so an action the switch does not handle is
        /// still logged; it then does nothing. For ignore and synchronize, command.Reason carries
        /// the instrument name.
        /// </summary>
        private void ExecuteControlCommand(ControlCommand command)
        {
            Audit($"COMMAND {command.Action} account={command.AccountID} reason={command.Reason}");
            switch (command.Action)
            {
                case ControlCommandAction.ReloadConfig:
                    // The config is loaded before ApplyActiveState so that the active state is
                    // worked out from the freshly loaded settings.
                    LoadConfig();
                    ApplyActiveState();
                    break;
                case ControlCommandAction.FlattenAll:
                    FlattenAllFollowersThenLeader("Control Center flatten all.");
                    break;
                case ControlCommandAction.CancelAllOrders:
                    CancelFollowerOrdersThenLeader("Control Center cancel all orders.");
                    break;
                case ControlCommandAction.FlattenAccount:
                    FlattenAccountById(command.AccountID, "Control Center flatten account.");
                    break;
                case ControlCommandAction.CancelAccountOrders:
                    CancelAccountOrdersById(command.AccountID, "Control Center cancel account orders.");
                    break;
                case ControlCommandAction.UnlockAccount:
                    UnlockAccountById(command.AccountID);
                    break;
                case ControlCommandAction.ClearAlerts:
                    ClearAlerts();
                    break;
                case ControlCommandAction.IgnoreMismatch:
                    IgnoreMismatchById(command.AccountID, command.Reason);
                    break;
                case ControlCommandAction.SynchronizeMismatch:
                    SynchronizeMismatchById(command.AccountID, command.Reason);
                    break;
            }
        }

        /// <summary>
        /// A blank id is ignored. An account with no risk state is only audited. Otherwise the
        /// disable and risk fields are reset to a safe state, and IsManuallyUnlocked stays set for
        /// other code to read.
        /// </summary>
        private void UnlockAccountById(string accountId)
        {
            if (string.IsNullOrWhiteSpace(accountId))
                return;

            if (!riskStates.TryGetValue(accountId, out var state))
            {
                Audit($"ACCOUNT_UNLOCK_REQUEST no_state account={accountId}");
                return;
            }

            // The fields are reset under the state's own lock, so code that takes the same lock
            // sees the whole reset at once and never a partly cleared state.
            lock (state.Sync)
            {
                state.Disabled = false;
                state.DisableReason = string.Empty;
                state.RiskStatus = "Safe";
                state.RiskReason = string.Empty;
                state.DistanceToRiskLimit = 0;
                state.IsManuallyUnlocked = true;
            }

            Audit($"ACCOUNT_UNLOCK_MANUAL account={accountId}");
        }

        private void ClearAlerts()
        {
            // The list is cleared and the snapshot rewritten inside one lock, so the written
            // snapshot cannot include an alert added between the two steps.
            lock (alertLock)
            {
                recentAlerts.Clear();
                WriteAlertsSnapshotNoThrow();
            }

            Audit("ALERTS_CLEARED source=NT8");
        }

        /// <summary>
        /// Stores the current delta under the family key. HandleNt8MismatchTarget then skips this
        /// mismatch while the delta stays the same and drops the ignore as soon as it changes.
        /// </summary>
        private void IgnoreMismatchById(string accountId, string instrumentName)
        {
            if (string.IsNullOrWhiteSpace(accountId) || string.IsNullOrWhiteSpace(instrumentName))
                return;

            var target = FindCurrentMismatchTarget(accountId, instrumentName);
            if (target == null)
            {
                Audit($"IGNORE_MISMATCH_NOT_FOUND account={accountId} instrument={instrumentName}");
                // Even when no live mismatch exists, alerts under the requested name are removed
                // so that stale alerts disappear from the Control Center.
                RemoveMismatchAlerts(accountId, instrumentName);
                return;
            }

            // The key and the alert name come from the resolved instrument rather than the raw
            // request string, so they match the keys the periodic check builds.
            var key = BuildFamilyMismatchKey(accountId, target.Instrument);
            ignoredMismatches[key] = target.Delta;
            pendingMismatchAlerts.TryRemove(key, out _);
            mismatchFirstSeen.TryRemove(key, out _);
            RemoveMismatchAlerts(accountId, target.Instrument.FullName);
            Audit($"IGNORE_MISMATCH account={accountId} instrument={target.Instrument.FullName} delta={target.Delta.ToString("0.########", CultureInfo.InvariantCulture)}");
        }

        /// <summary>
        /// Drops any ignore for the instrument, clears its alerts and then forces the follower to
        /// the leader's size at once, with no waiting for the stable period.
        /// </summary>
        private void SynchronizeMismatchById(string accountId, string instrumentName)
        {
            if (string.IsNullOrWhiteSpace(accountId) || string.IsNullOrWhiteSpace(instrumentName))
                return;

            var target = FindCurrentMismatchTarget(accountId, instrumentName);
            if (target == null)
            {
                Audit($"SYNCHRONIZE_MISMATCH_NOT_FOUND account={accountId} instrument={instrumentName}");
                RemoveMismatchAlerts(accountId, instrumentName);
                return;
            }

            ignoredMismatches.TryRemove(BuildFamilyMismatchKey(accountId, target.Instrument), out _);
            RemoveMismatchAlerts(accountId, target.Instrument.FullName);
            Audit($"MANUAL_SYNCHRONIZE_MISMATCH account={accountId} instrument={target.Instrument.FullName} delta={target.Delta.ToString("0.########", CultureInfo.InvariantCulture)}");
            // With optimization on, the family delta is in mini units, so a micro instrument's
            // delta is scaled back to micro contracts. For example, a delta of 0.5 with
            // MicroPerMini 10 becomes 5 micros.
            TryGetContractFamily(target.Instrument.MasterInstrument?.Name ?? string.Empty, out var family, out var isMicro);
            var brokerDelta = config != null && config.OptimizeMiniMicroContracts && isMicro ? target.Delta * family!.MicroPerMini : target.Delta;
            ForceSynchronizeNt8Delta(target.Account, target.Instrument, brokerDelta, "Control Center mismatch sync.");
        }

        /// <summary>
        /// Works only for an enabled follower whose account resolves. It rebuilds the targets from
        /// the current leader positions and returns the first target whose instrument matches the
        /// name. Null means no follower, no account, no matching instrument, or a delta smaller
        /// than 1e-7.
        /// </summary>
        private Nt8MismatchTarget? FindCurrentMismatchTarget(string accountId, string instrumentName)
        {
            var follower = GetFollowers().FirstOrDefault(f => f.Enabled && AccountIdMatches(f.AccountID, accountId));
            if (follower == null)
                return null;

            var account = ResolveAccount(accountId);
            if (account == null)
                return null;

            var sources = GetLeaderPositionSources();
            foreach (var target in BuildFollowerMismatchTargets(follower, account, sources))
            {
                if (!InstrumentNameMatches(target.Instrument, instrumentName))
                    continue;

                ContractFamily? family = null;
                bool isMicro = false;
                // Under optimization, both the leader target and the actual position are in mini
                // units. For example, a 20-micro target with MicroPerMini 10 becomes 2, which is
                // compared with the family's net position in minis.
                var inMini = config != null && config.OptimizeMiniMicroContracts && TryGetContractFamily(target.Instrument.MasterInstrument?.Name ?? string.Empty, out family, out isMicro);
                var leaderTarget = inMini && isMicro ? target.Quantity / family!.MicroPerMini : target.Quantity;
                var actual = inMini ? GetFamilyNetPositionInMini(account, target.Instrument) : GetNetPosition(account, target.Instrument);
                var delta = leaderTarget - actual;
                if (Math.Abs(delta) < 0.0000001)
                    return null;

                return new Nt8MismatchTarget(account, target.Instrument, leaderTarget, actual, delta);
            }

            return null;
        }

        private void CheckPositionMismatches()
        {
            // Does nothing unless the copier is active, enabled and the Control Center is active,
            // and only for NT8 or Quantower leaders.
            if (Volatile.Read(ref isActive) == 0 || config == null || !config.Enabled || !isControlCenterActive)
                return;
            if (config.LeaderPlatform != BridgeLeaderPlatform.NT8 && config.LeaderPlatform != BridgeLeaderPlatform.Quantower)
                return;

            var leaderSources = GetLeaderPositionSources();
            // Collects the keys that still show a nonzero delta in this pass; the prune step
            // receives this set.
            var activeMismatchKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // While the leader-flat grace is running, an empty set is passed to the prune step, so
            // no key counts as active and no follower is reconciled.
            if (IsLeaderFlatCleanupGraceActive(leaderSources))
            {
                PruneResolvedNt8MismatchAlerts(activeMismatchKeys);
                return;
            }
            foreach (var follower in GetFollowers())
            {
                // Disabled and risk-disabled followers are skipped, so their keys never enter the
                // active set.
                if (!follower.Enabled || IsRiskDisabled(follower))
                    continue;

                var account = ResolveAccount(follower.AccountID);
                if (account == null)
                    continue;

                foreach (var target in BuildFollowerMismatchTargets(follower, account, leaderSources))
                    HandleNt8MismatchTarget(follower, account, target, activeMismatchKeys);
            }

            PruneResolvedNt8MismatchAlerts(activeMismatchKeys);
        }

        /// <summary>
        /// Grace applies only to an NT8 leader with flat cleanup enabled, no leader sources, and a
        /// leader account with no working orders or open positions. The first flat sighting records
        /// a timestamp and returns true. The window then lasts max(250, LeaderFlatCleanupGraceMs) +
        /// 500 ms, for example 1500 ms for a 1000 ms setting and 750 ms for a 100 ms setting.
        /// </summary>
        private bool IsLeaderFlatCleanupGraceActive(IReadOnlyList<KeyValuePair<string, double>> leaderSources)
        {
            if (config == null
                || config.LeaderPlatform != BridgeLeaderPlatform.NT8
                || !config.CleanupFollowersWhenLeaderFlat
                || leaderSources.Count > 0)
            {
                return false;
            }

            var leader = ResolveAccount(config.LeaderAccount);
            if (leader == null)
                return false;

            if (!IsAccountFlatSnapshot(leader))
                return false;

            var now = DateTime.UtcNow.Ticks;
            var firstFlatTicks = Interlocked.Read(ref leaderFlatSinceTicks);
            if (firstFlatTicks == 0)
            {
                // CompareExchange stores the time only while the value is still zero, so when two
                // threads race, the first one's timestamp is kept. This method never clears the
                // timestamp.
                Interlocked.CompareExchange(ref leaderFlatSinceTicks, now, 0);
                return true;
            }

            return ((now - firstFlatTicks) / TimeSpan.TicksPerMillisecond)
                < (Math.Max(250, config.LeaderFlatCleanupGraceMs) + 500);
        }

        /// <summary>
        /// Takes array copies of the orders and positions first. If a collection changes during the
        /// copy, the resulting InvalidOperationException counts as not flat, so a grace window is
        /// not started from a torn snapshot.
        /// </summary>
        private static bool IsAccountFlatSnapshot(Account account)
        {
            if (account == null)
                return false;

            try
            {
                var orders = account.Orders.ToArray();
                var positions = account.Positions.ToArray();
                return !orders.Any(o => IsWorkingState(o.OrderState))
                    && !positions.Any(p => p.MarketPosition != MarketPosition.Flat && p.Quantity != 0);
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares one target with the follower's holdings and decides between clearing, ignoring,
        /// waiting, asking for approval, refusing, or reconciling.
        /// </summary>
        private void HandleNt8MismatchTarget(Nt8FollowerAccountConfig follower, Account account, ScaledNt8PositionTarget target, HashSet<string>? activeMismatchKeys)
        {
            if (follower == null || account == null || target == null || target.Instrument == null)
                return;

            var masterName = target.Instrument?.MasterInstrument?.Name ?? string.Empty;
            ContractFamily? family = null;
            bool targetIsMicro = false;
            // With optimization and a known family, the whole family's net position in minis is
            // compared against the target converted to minis. Otherwise the single instrument's
            // contract count is used.
            var canOptimize = config != null && config.OptimizeMiniMicroContracts && TryGetContractFamily(masterName, out family, out targetIsMicro);

            double actualUnits;
            double targetUnits;
            if (canOptimize)
            {
                actualUnits = GetFamilyNetPositionInMini(account, target.Instrument);
                targetUnits = targetIsMicro ? (target.Quantity / family!.MicroPerMini) : target.Quantity;
            }
            else
            {
                actualUnits = GetNetPosition(account, target.Instrument);
                targetUnits = target.Quantity;
            }

            var deltaUnits = targetUnits - actualUnits;
            var mismatchKey = BuildFamilyMismatchKey(follower.AccountID, target.Instrument);

            // A delta under 1e-7 counts as resolved: the ignore, pending, first-seen and alert
            // state for the key are all cleared, so a later mismatch starts over.
            if (Math.Abs(deltaUnits) < 0.0000001)
            {
                ignoredMismatches.TryRemove(mismatchKey, out _);
                pendingMismatchAlerts.TryRemove(mismatchKey, out _);
                mismatchFirstSeen.TryRemove(mismatchKey, out _);
                RemoveMismatchAlerts(follower.AccountID, target.Instrument.FullName);
                return;
            }

            if (activeMismatchKeys != null)
                activeMismatchKeys.Add(mismatchKey);

            // An ignored mismatch stays silent only while its delta equals the stored value. Any
            // other delta drops the ignore and is handled as a new mismatch.
            if (ignoredMismatches.TryGetValue(mismatchKey, out var ignoredDelta))
            {
                if (Math.Abs(deltaUnits - ignoredDelta) < 0.0000001)
                    return;

                ignoredMismatches.TryRemove(mismatchKey, out _);
            }

            // The first sighting is timestamped. Nothing further happens until the mismatch has
            // lasted MismatchStableMs, which filters out deltas that exist only while fills are in
            // flight.
            var firstSeen = mismatchFirstSeen.GetOrAdd(mismatchKey, _ => DateTime.UtcNow);
            if ((DateTime.UtcNow - firstSeen).TotalMilliseconds < MismatchStableMs)
                return;

            // Followers that need approval only receive a decision alert, gated by
            // ShouldRaiseMismatchAlert, and are never reconciled automatically. The Control Center
            // ignore or synchronize command settles them.
            if (follower.RequireManualApprovalForMismatches)
            {
                if (ShouldRaiseMismatchAlert(mismatchKey))
                {
                    RaiseAlert(
                        BridgeAlertSeverity.Critical,
                        "PENDING_MISMATCH_DECISION",
                        follower.AccountID,
                        target.Instrument.FullName,
                        BuildMismatchMessage(targetUnits, actualUnits, deltaUnits),
                        false);
                    Audit($"PENDING_MISMATCH_DECISION account={follower.AccountID} instrument={target.Instrument.FullName} leader={targetUnits.ToString("0.########", CultureInfo.InvariantCulture)} actual={actualUnits.ToString("0.########", CultureInfo.InvariantCulture)} delta={deltaUnits.ToString("0.########", CultureInfo.InvariantCulture)}");
                }

                return;
            }

            // A mismatch alert is raised on every pass that reaches this point, including passes
            // that go on to reconcile.
            RaiseAlert(
                BridgeAlertSeverity.Critical,
                "POSITION_MISMATCH",
                follower.AccountID,
                target.Instrument.FullName,
                BuildMismatchMessage(targetUnits, actualUnits, deltaUnits),
                false);

            // A MaxReconciliationDelta of zero or less means no limit. Otherwise a larger delta,
            // in the same units as the target (minis under optimization), is only alerted. For
            // example, a limit of 2 and a delta of -3 skips the order.
            if (follower.MaxReconciliationDelta > 0 && Math.Abs(deltaUnits) > follower.MaxReconciliationDelta)
            {
                RaiseAlert(
                    BridgeAlertSeverity.Critical,
                    "RECONCILE_DELTA_TOO_LARGE",
                    follower.AccountID,
                    target.Instrument.FullName,
                    $"{BuildMismatchMessage(targetUnits, actualUnits, deltaUnits)} maxDelta={follower.MaxReconciliationDelta.ToString("0.########", CultureInfo.InvariantCulture)} auto-reconcile skipped.",
                    true);
                return;
            }

            // Converts the mini-unit delta back to micro contracts when the chosen instrument is a
            // micro.
            var actualBrokerDelta = (canOptimize && targetIsMicro) ? (deltaUnits * family!.MicroPerMini) : deltaUnits;
            ForceSynchronizeNt8Delta(account, target.Instrument, actualBrokerDelta, "Automatic mismatch reconciliation.");
            // Clears the first-seen time after an order is sent, so a mismatch that remains must
            // stay stable for a full period again before another order goes out.
            mismatchFirstSeen.TryRemove(mismatchKey, out _);
        }

        /// <summary>
        /// Returns a list of (instrument full name, signed net size) pairs, skipping entries whose
        /// size is within about 1e-7 of zero. Any other leader platform gives an empty list.
        /// </summary>
        private List<KeyValuePair<string, double>> GetLeaderPositionSources()
        {
            var result = new List<KeyValuePair<string, double>>();
            if (config == null)
                return result;

            if (config.LeaderPlatform == BridgeLeaderPlatform.Quantower)
            {
                // ToArray takes a copy, so the loop works over a fixed set of entries.
                foreach (var sourcePosition in externalLeaderNetPositionsByInstrument.ToArray())
                {
                    if (string.IsNullOrWhiteSpace(sourcePosition.Key) || Math.Abs(sourcePosition.Value) <= 0.0000001)
                        continue;
                    result.Add(new KeyValuePair<string, double>(sourcePosition.Key, sourcePosition.Value));
                }

                return result;
            }

            // Live leader account positions come first. Entries tracked in
            // nt8LeaderNetPositionsByInstrument are added only for instruments the live account
            // does not already list, compared case-insensitively, so the live account wins.
            if (config.LeaderPlatform == BridgeLeaderPlatform.NT8)
            {
                var leader = ResolveAccount(config.LeaderAccount);
                if (leader != null)
                {
                    foreach (var position in leader.Positions)
                    {
                        if (position == null || position.Instrument == null || position.MarketPosition == MarketPosition.Flat || position.Quantity == 0)
                            continue;

                        var signed = SignedPositionSize(position.MarketPosition, position.Quantity);
                        if (Math.Abs(signed) <= 0.0000001)
                            continue;

                        result.Add(new KeyValuePair<string, double>(position.Instrument.FullName, signed));
                    }
                }

                foreach (var source in nt8LeaderNetPositionsByInstrument.ToArray())
                {
                    if (string.IsNullOrWhiteSpace(source.Key) || Math.Abs(source.Value) < 0.0000001)
                        continue;
                    if (result.Any(x => x.Key.Equals(source.Key, StringComparison.OrdinalIgnoreCase)))
                        continue;
                    result.Add(new KeyValuePair<string, double>(source.Key, source.Value));
                }
            }

            return result;
        }

        /// <summary>
        /// For each leader source, the scaled targets come first, then zero targets for follower
        /// positions in the same contract family. Zero targets for every other open follower
        /// position follow, so anything the leader does not hold is driven toward flat. Passing the
        /// growing list avoids duplicate targets across sources.
        /// </summary>
        private IReadOnlyList<ScaledNt8PositionTarget> BuildFollowerMismatchTargets(Nt8FollowerAccountConfig follower, Account account, IReadOnlyList<KeyValuePair<string, double>>? sources)
        {
            var resultTargets = new List<ScaledNt8PositionTarget>();
            foreach (var sourcePosition in sources ?? Array.Empty<KeyValuePair<string, double>>())
            {
                if (string.IsNullOrWhiteSpace(sourcePosition.Key))
                    continue;

                var sourceInstrument = ResolveExternalNt8Instrument(sourcePosition.Key);
                var primaryTargets = BuildNt8ReconciliationTargets(sourcePosition.Key, sourcePosition.Value, follower);
                resultTargets.AddRange(primaryTargets);
                resultTargets.AddRange(BuildZeroTargetsForFollowerPositions(account, sourceInstrument, resultTargets));
            }

            resultTargets.AddRange(BuildZeroTargetsForAllFollowerPositions(account, resultTargets));

            var targets = resultTargets
                .Where(target => target != null && target.Instrument != null)
                .ToList();

            // Each contract family is summed in micros and replaced by a single target. For
            // example, 1 mini plus 5 micros with MicroPerMini 10 totals 15, which goes on the
            // micro.
            if (config != null && config.OptimizeMiniMicroContracts)
            {
                var optimizedTargets = new List<ScaledNt8PositionTarget>();
                var familyGroups = new Dictionary<string, List<ScaledNt8PositionTarget>>(StringComparer.OrdinalIgnoreCase);
                foreach (var target in targets)
                {
                    if (TryGetContractFamily(target.Instrument.MasterInstrument?.Name ?? string.Empty, out var family, out _))
                    {
                        var key = family!.MiniSymbol;
                        if (!familyGroups.TryGetValue(key, out var group))
                        {
                            group = new List<ScaledNt8PositionTarget>();
                            familyGroups[key] = group;
                        }
                        group.Add(target);
                    }
                    else
                    {
                        optimizedTargets.Add(target);
                    }
                }

                foreach (var kvp in familyGroups)
                {
                    var group = kvp.Value;
                    if (group.Count == 0)
                        continue;

                    var sourceInstrument = group[0].Instrument;
                    TryGetContractFamily(sourceInstrument.MasterInstrument.Name, out var family, out _);
                    double totalTargetInMicros = 0;

                    foreach (var target in group)
                    {
                        TryGetContractFamily(target.Instrument.MasterInstrument.Name, out _, out bool targetIsMicro);
                        var microEq = targetIsMicro ? target.Quantity : (target.Quantity * family!.MicroPerMini);
                        totalTargetInMicros += microEq;
                    }

                    // A whole-mini total is placed on the mini only when the follower forbids
                    // mixed contracts. For example, 20 micros becomes 2 minis. The rounding
                    // applies only to this test, not to the quantity.
                    var isPerfectMini = follower.NoMixedContracts && (Math.Round(totalTargetInMicros) % family!.MicroPerMini == 0);
                    var miniInstrument = ResolveSiblingInstrument(sourceInstrument.FullName, sourceInstrument.MasterInstrument.Name, family.MiniSymbol);
                    var microInstrument = ResolveSiblingInstrument(sourceInstrument.FullName, sourceInstrument.MasterInstrument.Name, family.MicroSymbol);

                    // The order of preference is: the mini for a whole-mini total, then the micro,
                    // then the mini even for a fractional amount. If neither sibling resolves, the
                    // source instrument is kept with its quantity in its own units.
                    if (isPerfectMini && miniInstrument != null)
                    {
                        optimizedTargets.Add(new ScaledNt8PositionTarget(miniInstrument, totalTargetInMicros / family.MicroPerMini));
                    }
                    else if (microInstrument != null)
                    {
                        optimizedTargets.Add(new ScaledNt8PositionTarget(microInstrument, totalTargetInMicros));
                    }
                    else if (miniInstrument != null)
                    {
                        optimizedTargets.Add(new ScaledNt8PositionTarget(miniInstrument, totalTargetInMicros / family.MicroPerMini));
                    }
                    else
                    {
                        TryGetContractFamily(sourceInstrument.MasterInstrument.Name, out _, out bool sourceIsMicro);
                        var fallbackQuantity = sourceIsMicro ? totalTargetInMicros : totalTargetInMicros / family.MicroPerMini;
                        optimizedTargets.Add(new ScaledNt8PositionTarget(sourceInstrument, fallbackQuantity));
                    }
                }

                targets = optimizedTargets;
            }

            // Keeps one target per instrument full name, ignoring case. Earlier entries win, so
            // leader-derived targets come before zero targets.
            return targets
                .GroupBy(target => target.Instrument.FullName, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .ToArray();
        }

        /// <summary>
        /// Zero targets for follower positions in the source's contract family that have no target
        /// yet. With no resolved source instrument, nothing is added.
        /// </summary>
        private IReadOnlyList<ScaledNt8PositionTarget> BuildZeroTargetsForFollowerPositions(Account account, Instrument? sourceInstrument, IReadOnlyList<ScaledNt8PositionTarget> existingTargets)
        {
            if (account == null || sourceInstrument == null)
                return Array.Empty<ScaledNt8PositionTarget>();

            return account.Positions
                .Where(position => position.MarketPosition != MarketPosition.Flat
                    && position.Quantity != 0
                    && SameContractFamily(sourceInstrument, position.Instrument)
                    && !existingTargets.Any(target => SameInstrument(target.Instrument, position.Instrument)))
                .Select(position => new ScaledNt8PositionTarget(position.Instrument, 0))
                .ToArray();
        }

        /// <summary>
        /// Zero targets for every open follower position of any instrument that has no target yet.
        /// </summary>
        private IReadOnlyList<ScaledNt8PositionTarget> BuildZeroTargetsForAllFollowerPositions(Account account, IReadOnlyList<ScaledNt8PositionTarget> existingTargets)
        {
            if (account == null)
                return Array.Empty<ScaledNt8PositionTarget>();

            return account.Positions
                .Where(position => position.MarketPosition != MarketPosition.Flat
                    && position.Quantity != 0
                    && !existingTargets.Any(target => SameInstrument(target.Instrument, position.Instrument)))
                .Select(position => new ScaledNt8PositionTarget(position.Instrument, 0))
                .ToArray();
        }
    }
}
