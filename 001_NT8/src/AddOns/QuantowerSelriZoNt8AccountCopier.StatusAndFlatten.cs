/*
 * Turns a leader's signed position into follower contract targets, optionally split across a
 * mini/micro contract family, and sends market orders on the WPF dispatcher to close a remaining
 * delta. It keeps a list of at most 200 alerts, newest first, guarded by alertLock and rewritten
 * to disk after each change, and throttles mismatch alerts per key through pendingMismatchAlerts.
 * It also writes a status snapshot of every visible account and fans out flatten and cancel
 * requests across accounts. A flatten always cancels working orders first, then flattens on the
 * dispatcher and starts a short retry check per instrument, tracked in activeFlattenVerifications.
 * Leader-wide flatten and cancel handle followers before the leader, and open a time window in
 * suppressLeaderCopyUntilTicks before acting on the leader.
 */
#region Using declarations
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;
using SelriZo.Shared;
#endregion

//This namespace holds Add-ons in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.AddOns
{
	public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>
        /// Returns the signed contract targets a follower should hold for one external instrument.
        /// The result is empty when the symbol cannot be resolved or the scaled size comes to
        /// nothing. A flat leader gives a single zero target, so the caller still gets an
        /// instrument to bring to flat.
        /// </summary>
        private IReadOnlyList<ScaledNt8PositionTarget> BuildNt8ReconciliationTargets(
            string externalInstrument,
            double signedPosition,
            Nt8FollowerAccountConfig follower)
        {
            Instrument instrument = ResolveExternalNt8Instrument(externalInstrument);
            if (instrument == null)
            {
                // The null check here only guards the audit text; the sizing steps below read
                // follower.Multiplier directly.
                Audit("RECONCILE_SYMBOL_MISS symbol=" + externalInstrument + " follower=" + (follower == null ? string.Empty : follower.AccountID));
                return Array.Empty<ScaledNt8PositionTarget>();
            }

            // Anything within 1e-7 of zero counts as flat, which absorbs floating-point noise in
            // the reported position.
            if (Math.Abs(signedPosition) < 0.0000001d)
            {
                return new[] { new ScaledNt8PositionTarget(instrument, 0d) };
            }

            // Sizing works on the absolute value, and the sign is put back on each target at the
            // end, so longs and shorts round the same way.
            int sign = signedPosition > 0d ? 1 : -1;
            string familyKey = instrument.MasterInstrument.Name;
            string fullName = instrument.FullName;

            ContractFamily family;
            bool isMicro;
            // Plain scaling is used when there is no config, mini/micro optimisation is off, or
            // the master instrument is not in a known contract family. The size is leader times
            // multiplier, passed through FloorContracts. A result of zero or less gives an empty
            // list.
            if (config == null ||
                !config.OptimizeMiniMicroContracts ||
                !TryGetContractFamily(familyKey, out family, out isMicro))
            {
                int contracts = FloorContracts(Math.Abs(signedPosition) * follower.Multiplier);
                return contracts <= 0
                    ? Array.Empty<ScaledNt8PositionTarget>()
                    : new[] { new ScaledNt8PositionTarget(instrument, sign * contracts) };
            }

            // NinjaTrader Quantity is contract count. Micro-equivalent units are only
            // used internally to split the target into mini and micro contracts.
            double rawEquivalent = Math.Abs(signedPosition) * follower.Multiplier *
                (isMicro ? 1d : family.MicroPerMini);
            int totalEquivalent = FloorContracts(rawEquivalent);
            if (totalEquivalent <= 0)
            {
                return Array.Empty<ScaledNt8PositionTarget>();
            }

            // Whole minis and the leftover micros. Example with MicroPerMini 10 and 25
            // equivalents: minis = 2, microRemainder = 5.
            int minis = (int)Math.Floor(totalEquivalent / family.MicroPerMini);
            int microRemainder = (int)(totalEquivalent - (minis * family.MicroPerMini));

            var targets = new List<ScaledNt8PositionTarget>(2);

            bool noMixedContracts = follower.NoMixedContracts;

            // Without mixing, a position of at least one mini is held in minis only. A remainder
            // of half a mini or more rounds up, and a smaller one is dropped: 25 gives 3 minis, 24
            // gives 2 minis. Below one mini, the whole amount goes into micros, so 7 gives 7
            // micros.
            if (noMixedContracts)
            {
                if (minis > 0)
                {
                    if (microRemainder >= family.MicroPerMini / 2d)
                    {
                        minis++;
                    }

                    // The sibling contract is resolved from the leader instrument's full name and
                    // family key. Any null instrument is removed by the filter at the end.
                    targets.Add(new ScaledNt8PositionTarget(
                        ResolveSiblingInstrument(fullName, familyKey, family.MiniSymbol),
                        sign * minis));
                }
                else if (microRemainder > 0)
                {
                    targets.Add(new ScaledNt8PositionTarget(
                        ResolveSiblingInstrument(fullName, familyKey, family.MicroSymbol),
                        sign * microRemainder));
                }
            }
            else
            {
                // With mixing allowed, the exact split is kept: 25 equivalents at MicroPerMini 10
                // give 2 minis plus 5 micros, both with the leader's sign.
                if (minis > 0)
                {
                    targets.Add(new ScaledNt8PositionTarget(
                        ResolveSiblingInstrument(fullName, familyKey, family.MiniSymbol),
                        sign * minis));
                }

                if (microRemainder > 0)
                {
                    targets.Add(new ScaledNt8PositionTarget(
                        ResolveSiblingInstrument(fullName, familyKey, family.MicroSymbol),
                        sign * microRemainder));
                }
            }

            // Drops targets whose sibling instrument did not resolve or whose quantity is zero.
            // The list can therefore be empty even when the scaled size was positive.
            return targets
                .Where(target => target.Instrument != null && Math.Abs(target.Quantity) > 0.0000001d)
                .ToArray();
        }

        /// <summary>
        /// Sends one market order for the delta: a positive delta buys, a negative one sells. The
        /// quantity is FloorContracts of the absolute delta, and nothing is sent when that is zero
        /// or less. The work runs on the WPF dispatcher, inline if already there, otherwise queued
        /// without waiting. A submit failure is therefore reported through an audit line and a
        /// Critical alert, and is not raised to the caller.
        /// </summary>
        private void ForceSynchronizeNt8Delta(Account account, Instrument instrument, double delta, string reason)
        {
            if (account == null || instrument == null || Math.Abs(delta) < 0.0000001d)
            {
                return;
            }

            int quantity = FloorContracts(Math.Abs(delta));
            if (quantity <= 0)
            {
                return;
            }

            System.Action reconcileAction = () =>
            {
                try
                {
                    NinjaTrader.Cbi.OrderAction orderAction = delta > 0d ? NinjaTrader.Cbi.OrderAction.Buy : NinjaTrader.Cbi.OrderAction.Sell;
                    // A market order with zero limit and stop prices and an empty OCO string. Its
                    // name carries the "QTB_NT8_COPY|RECONCILE" tag.
                    Order order = account.CreateOrder(
                        instrument,
                        orderAction,
                        OrderType.Market,
                        TimeInForce.Day,
                        quantity,
                        0,
                        0,
                        string.Empty,
                        "QTB_NT8_COPY|RECONCILE",
                        null);
                    account.Submit(new[] { order });
                    Audit("RECONCILE account=" + account.Name +
                          " instrument=" + instrument.FullName +
                          " side=" + orderAction +
                          " qty=" + quantity +
                          " reason=" + reason);
                }
                catch (Exception ex)
                {
                    Audit("RECONCILE_ERROR account=" + account.Name +
                          " instrument=" + instrument.FullName +
                          " delta=" + delta.ToString("0.########", CultureInfo.InvariantCulture) +
                          " error=" + ex.Message);
                    // The alert reports the failure but does not ask for copying to be disabled.
                    RaiseAlert(BridgeAlertSeverity.Critical, "RECONCILE_SUBMIT_FAILED", account.Name, instrument.FullName, ex.Message, false);
                }
            };

            if (Application.Current.Dispatcher.CheckAccess())
            {
                reconcileAction();
            }
            else
            {
                Application.Current.Dispatcher.InvokeAsync(reconcileAction);
            }
        }

        /// <summary>
        /// Lets a mismatch alert for the same key through at most once every 30 seconds. The
        /// timestamp is updated only when the alert is allowed, so repeated checks do not push the
        /// window forward. Example: raised at t=0, asked again at t=20 gives false, at t=31 gives
        /// true and restarts the window.
        /// </summary>
        private bool ShouldRaiseMismatchAlert(string key)
        {
            DateTime last;
            if (pendingMismatchAlerts.TryGetValue(key, out last))
            {
                if ((DateTime.UtcNow - last).TotalSeconds < 30d)
                {
                    return false;
                }
            }

            pendingMismatchAlerts[key] = DateTime.UtcNow;
            return true;
        }

        /// <summary>
        /// Null text fields become empty strings, and each alert gets a fresh id and UTC timestamp.
        /// </summary>
        private void RaiseAlert(BridgeAlertSeverity severity, string code, string accountId, string instrument, string message, bool disableCopy)
        {
            var alert = new BridgeAlert
            {
                AlertId = Guid.NewGuid().ToString("N"),
                TimestampUtcTicks = DateTime.UtcNow.Ticks,
                Severity = severity,
                Source = "NT8",
                AccountID = accountId ?? string.Empty,
                Instrument = instrument ?? string.Empty,
                Code = code ?? string.Empty,
                Message = message ?? string.Empty,
                DisableCopy = disableCopy
            };

            // The insert, the trim and the file write all happen under one lock, so the file
            // always matches the list after a complete change. The newest alert sits at index 0,
            // and alerts past 200 are dropped from the end, oldest first.
            lock (alertLock)
            {
                recentAlerts.Insert(0, alert);
                while (recentAlerts.Count > 200)
                {
                    recentAlerts.RemoveAt(recentAlerts.Count - 1);
                }

                WriteAlertsSnapshotNoThrow();
            }
        }

        /// <summary>
        /// The snapshot holds a copy of the list, taken while the caller holds alertLock. A failed
        /// write is only audited, so raising or clearing an alert does not fail on file errors.
        /// </summary>
        private void WriteAlertsSnapshotNoThrow()
        {
            try
            {
                AtomicWriteJson(SelriZoPaths.Nt8AlertsPath, new BridgeAlertSnapshot
                {
                    TimestampUtcTicks = DateTime.UtcNow.Ticks,
                    Alerts = new List<BridgeAlert>(recentAlerts)
                });
            }
            catch (Exception ex)
            {
                Audit("ALERT_WRITE_ERROR " + ex.Message);
            }
        }

        /// <summary>
        /// Clears mismatch-type alerts for one account. The account id is compared ignoring case,
        /// with null treated as empty. The instrument must match exactly or by root symbol. The
        /// file is rewritten even when nothing was removed.
        /// </summary>
        private void RemoveMismatchAlerts(string accountId, string instrument)
        {
            lock (alertLock)
            {
                recentAlerts.RemoveAll(alert =>
                    IsMismatchAlertCode(alert.Code) &&
                    string.Equals(alert.AccountID, accountId ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                    InstrumentTextMatches(alert.Instrument, instrument));
                WriteAlertsSnapshotNoThrow();
            }
        }

        /// <summary>
        /// Removes mismatch alerts that no longer appear in activeMismatchKeys. Each alert's key is
        /// rebuilt from its stored instrument text with BuildFamilyMismatchKey, so the caller must
        /// build the set with the same method. An instrument that does not resolve gives the key
        /// "account|". The file is rewritten only when at least one alert was removed.
        /// </summary>
        private void PruneResolvedNt8MismatchAlerts(HashSet<string> activeMismatchKeys)
        {
            lock (alertLock)
            {
                int removed = recentAlerts.RemoveAll(alert =>
                    IsMismatchAlertCode(alert.Code) &&
                    !activeMismatchKeys.Contains(BuildFamilyMismatchKey(alert.AccountID, Instrument.GetInstrument(alert.Instrument, true))));
                if (removed > 0)
                {
                    Audit("MISMATCH_ALERTS_PRUNED count=" + removed.ToString());
                    WriteAlertsSnapshotNoThrow();
                }
            }
        }

        /// <summary>
        /// Blank text on either side never matches. Otherwise the strings match exactly, ignoring
        /// case, or share a root: "ES 06-25" and "ES 09-25" both reduce to "ES". "MES" and "ES"
        /// stay different.
        /// </summary>
        private static bool InstrumentTextMatches(string left, string right)
        {
            if (string.IsNullOrWhiteSpace(left) || string.IsNullOrWhiteSpace(right))
            {
                return false;
            }

            if (left.Equals(right, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return ExtractInstrumentRoot(left).Equals(ExtractInstrumentRoot(right), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Strips to the root symbol in order: outer whitespace, a leading slash, everything from
        /// the first space, everything from the first '@' or ':', then a trailing month letter with
        /// one or two digits. The result is upper-cased. Examples: "/ESZ5" gives "ES", "NQ 12-25"
        /// gives "NQ", "esh25:xcme" gives "ES". A space or delimiter at index 0 is not cut.
        /// </summary>
        private static string ExtractInstrumentRoot(string instrument)
        {
            string value = (instrument ?? string.Empty).Trim();
            if (string.IsNullOrWhiteSpace(value)) return string.Empty;
            if (value.StartsWith("/", StringComparison.Ordinal)) value = value.Substring(1);
            int firstSpace = value.IndexOf(' ');
            if (firstSpace > 0) value = value.Substring(0, firstSpace);
            int delimiter = value.IndexOfAny(new[] { '@', ':' });
            if (delimiter > 0) value = value.Substring(0, delimiter);
            return System.Text.RegularExpressions.Regex.Replace(
                value,
                "[FGHJKMNQUVXZ][0-9]{1,2}$",
                string.Empty,
                System.Text.RegularExpressions.RegexOptions.IgnoreCase).ToUpperInvariant();
        }

        /// <summary>
        /// These three codes, compared ignoring case, are the only ones that the removal and
        /// pruning methods treat as mismatch alerts.
        /// </summary>
        private static bool IsMismatchAlertCode(string code)
        {
            return string.Equals(code, "PENDING_MISMATCH_DECISION", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(code, "POSITION_MISMATCH", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(code, "RECONCILE_DELTA_TOO_LARGE", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses invariant culture with up to eight decimals and no trailing zeros. Leader 2, actual
        /// 1.5, delta 0.5 gives "leader=2 actual=1.5 delta=0.5".
        /// </summary>
        private static string BuildMismatchMessage(double leaderTarget, double followerActual, double delta)
        {
            return "leader=" + leaderTarget.ToString("0.########", CultureInfo.InvariantCulture) +
                   " actual=" + followerActual.ToString("0.########", CultureInfo.InvariantCulture) +
                   " delta=" + delta.ToString("0.########", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null parts become empty, so "A1" and "ES 06-25" give "A1|ES 06-25", and a null
        /// instrument gives "A1|".
        /// </summary>
        private static string BuildMismatchKey(string accountId, string instrument)
        {
            return (accountId ?? string.Empty) + "|" + (instrument ?? string.Empty);
        }

        /// <summary>
        /// With mini/micro optimisation on, every contract in a family shares one key built from
        /// the family's mini symbol. A mini and a micro mismatch on the same account therefore
        /// count as one. In every other case the key is account plus the instrument's full name. A
        /// null instrument gives "account|".
        /// </summary>
        private string BuildFamilyMismatchKey(string accountId, Instrument instrument)
        {
            if (instrument == null)
            {
                return BuildMismatchKey(accountId, string.Empty);
            }

            string masterName = instrument.MasterInstrument?.Name ?? string.Empty;
            ContractFamily family;
            bool isMicro;
            if (config != null && config.OptimizeMiniMicroContracts && TryGetContractFamily(masterName, out family, out isMicro))
            {
                return accountId + "|FAMILY|" + family.MiniSymbol;
            }

            return BuildMismatchKey(accountId, instrument.FullName);
        }

        /// <summary>
        /// Does nothing without an output path. Otherwise it writes one entry per visible account,
        /// in the order GetStatusAccounts returns. Accounts that are not configured followers get
        /// fixed defaults: "Safe" risk, a "17:00" reset, "DisableOnly" and "FlattenAndDisable"
        /// actions, and auto-disable on.
        /// </summary>
        private void WriteStatusSnapshot()
        {
            string path = GetStatusOutputPath();
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            var snapshot = new RuntimeStatusSnapshot
            {
                Runtime = "NT8",
                TimestampUtcTicks = DateTime.UtcNow.Ticks,
                IsRunning = Volatile.Read(ref isActive) != 0,
                LeaderPlatform = config == null ? BridgeLeaderPlatform.NT8 : config.LeaderPlatform,
                LeaderAccount = config == null ? string.Empty : config.LeaderAccount
            };

            foreach (Account account in GetStatusAccounts())
            {
                // The follower is found with AccountMatches against the account, but risk state is
                // looked up by the follower's configured AccountID.
                Nt8FollowerAccountConfig follower = GetFollowers().FirstOrDefault(f => AccountMatches(account, f.AccountID));
                AccountRiskState state;
                // state stays null unless a follower exists and has a risk entry, and every risk
                // field below falls back on that null.
                state = follower != null && riskStates.TryGetValue(follower.AccountID, out state) ? state : null;
                // Copying counts as enabled only when both the follower and the global config are
                // enabled. MaxOpenContracts rounds a fractional ContractLimit up, so 2.5 becomes
                // 3.
                snapshot.Accounts.Add(new AccountRuntimeStatus
                {
                    Platform = "NT8",
                    AccountID = account.Name,
                    DisplayName = account.DisplayName,
                    IsConfiguredFollower = follower != null,
                    IsCopyEnabled = follower != null && follower.Enabled && config != null && config.Enabled,
                    IsDisabled = state != null && state.Disabled,
                    DisableReason = state == null ? string.Empty : state.DisableReason,
                    Balance = GetAccountValue(account, AccountItem.TotalCashBalance),
                    CashValue = GetAccountValue(account, AccountItem.CashValue),
                    NetLiquidation = GetAccountValue(account, AccountItem.NetLiquidation),
                    BuyingPower = GetAccountValue(account, AccountItem.BuyingPower),
                    DailyPnl = GetPlatformDailyPnl(account),
                    DailyProfitTarget = follower == null ? 0d : follower.DailyProfitTarget,
                    DailyMaxLoss = follower == null ? 0d : follower.DailyMaxLoss,
                    RiskStatus = state == null ? "Safe" : state.RiskStatus,
                    RiskReason = state == null ? string.Empty : state.RiskReason,
                    TrailingDrawdownLimit = follower == null ? 0d : follower.TrailingDrawdownLimit,
                    AccountBalanceFloor = follower == null ? 0d : follower.AccountBalanceFloor,
                    TrailingDrawdownFloor = state == null ? 0d : state.TrailingDrawdownFloor,
                    StopDrawdownBalance = GetAccountValue(account, AccountItem.ProjectedCashBalance),
                    IntradayStopDrawdownBalance = 0d,
                    DistanceToRiskLimit = state == null ? 0d : state.DistanceToRiskLimit,
                    DailyLossResetTime = follower == null ? "17:00" : follower.DailyLossResetTime,
                    RiskWarningBuffer = follower == null ? 0d : follower.RiskWarningBuffer,
                    ContractLimit = follower == null ? 0d : follower.ContractLimit,
                    ContractWarningBuffer = follower == null ? 0d : follower.ContractWarningBuffer,
                    CurrentMiniContracts = GetAccountMiniContracts(account),
                    MaxOpenPositions = follower == null ? 0 : follower.MaxOpenPositions,
                    MaxOpenContracts = follower == null ? 0 : (int)Math.Ceiling(follower.ContractLimit),
                    AutoDisableNearLimit = follower == null || follower.AutoDisableNearLimit,
                    NearLimitAction = follower == null ? "DisableOnly" : follower.NearLimitAction,
                    HardLimitAction = follower == null ? "FlattenAndDisable" : follower.HardLimitAction,
                    Positions = BuildPositionStatuses(account),
                    Orders = BuildOrderStatuses(account)
                });
            }

            AtomicWriteJson(path, snapshot);
        }

        /// <summary>
        /// Visible accounts sorted by name with the default string comparer. The result is copied
        /// into an array, so the status and fan-out loops work on a fixed list.
        /// </summary>
        private IReadOnlyList<Account> GetStatusAccounts()
        {
            return Account.All
                .Where(IsRuntimeVisibleAccount)
                .OrderBy(a => a.Name)
                .ToArray();
        }

        /// <summary>
        /// Skips flat or zero-quantity positions. Quantity is unsigned here, with the direction
        /// given in Side, and unrealised profit is in account currency.
        /// </summary>
        private List<PositionRuntimeStatus> BuildPositionStatuses(Account account)
        {
            return account.Positions
                .Where(p => p.MarketPosition != MarketPosition.Flat && p.Quantity != 0)
                .Select(p => new PositionRuntimeStatus
                {
                    Instrument = p.Instrument.FullName,
                    Side = p.MarketPosition.ToString(),
                    Quantity = p.Quantity,
                    AveragePrice = p.AveragePrice,
                    UnrealizedPnl = p.GetUnrealizedProfitLoss(PerformanceUnit.Currency)
                })
                .ToList();
        }

        /// <summary>
        /// Lists only orders that IsWorkingState accepts. Filled, cancelled or rejected orders do
        /// not appear in the snapshot.
        /// </summary>
        private List<OrderRuntimeStatus> BuildOrderStatuses(Account account)
        {
            return account.Orders
                .Where(o => IsWorkingState(o.OrderState))
                .Select(o => new OrderRuntimeStatus
                {
                    OrderID = o.Id.ToString(),
                    Instrument = o.Instrument.FullName,
                    Side = o.OrderAction.ToString(),
                    Quantity = o.Quantity,
                    OrderType = o.OrderType.ToString(),
                    State = o.OrderState.ToString(),
                    LimitPrice = o.LimitPrice,
                    StopPrice = o.StopPrice
                })
                .ToList();
        }

        /// <summary>
        /// Each visible account other than the configured leader gets its own flatten fan-out, and
        /// each of those cancels before it flattens.
        /// </summary>
        private void FlattenAllConfiguredAccounts(string reason)
        {
            foreach (Account account in GetStatusAccounts())
            {
                if (IsConfiguredLeaderAccount(account))
                {
                    Audit("SKIP_LEADER_FLATTEN account=" + account.Name + " reason=" + reason);
                    continue;
                }

                FlattenAccount(account, reason);
            }
        }

        /// <summary>
        /// Marks the leader cleanup as sent, then issues the follower flatten. Next it clears the
        /// bridge queue so earlier queued messages do not follow, and enqueues a single FLATTEN
        /// message. If the leader account cannot be resolved, the followers are still flattened and
        /// the message is still sent.
        /// </summary>
        private void FlattenAllFollowersThenLeader(string reason)
        {
            Audit("FLATTEN_ALL_FANOUT reason=" + reason);
            Interlocked.Exchange(ref leaderFlatCleanupSent, 1);

            FlattenFollowers(reason + " followers first.");

            ClearBridgeQueue();
            BridgeEnqueue(CreateFlattenBridgeMessage());

            var leader = ResolveAccount(config == null ? string.Empty : config.LeaderAccount);
            if (leader == null)
            {
                Audit("FLATTEN_LEADER_NOT_FOUND leader=" + (config == null ? string.Empty : config.LeaderAccount));
                return;
            }

            // The 10-second window is opened before the leader flatten is issued, so
            // IsLeaderCopySuppressed already reports true while that flatten runs.
            SuppressLeaderCopy(TimeSpan.FromSeconds(10), reason);
            FlattenAccount(leader, reason + " leader final suppressed.");
        }

        /// <summary>
        /// Same order as the flatten fan-out, with a 5-second window. It neither clears nor sends
        /// bridge messages, and returns without an audit line when the leader is missing.
        /// </summary>
        private void CancelFollowerOrdersThenLeader(string reason)
        {
            Audit("CANCEL_ALL_FANOUT reason=" + reason);

            CancelFollowerOrders(reason + " followers first.");

            var leader = ResolveAccount(config == null ? string.Empty : config.LeaderAccount);
            if (leader == null)
            {
                return;
            }

            SuppressLeaderCopy(TimeSpan.FromSeconds(5), reason);
            CancelAccountOrders(leader, reason + " leader final suppressed.");
        }

        /// <summary>
        /// Cancels working orders on every visible account except the leader, one fan-out per
        /// account.
        /// </summary>
        private void CancelAllConfiguredOrders(string reason)
        {
            foreach (Account account in GetStatusAccounts())
            {
                if (IsConfiguredLeaderAccount(account))
                {
                    Audit("SKIP_LEADER_CANCEL account=" + account.Name + " reason=" + reason);
                    continue;
                }

                CancelAccountOrders(account, reason);
            }
        }

        /// <summary>
        /// Enabled followers whose accounts resolve are flattened in one fan-out. Followers whose
        /// account is not found are dropped without an audit line.
        /// </summary>
        private void FlattenFollowers(string reason)
        {
            FlattenAccountsFanout(GetFollowers()
                .Where(f => f.Enabled)
                .Select(f => ResolveAccount(f.AccountID))
                .Where(account => account != null), reason, "PERF_NT8_FLATTEN_FOLLOWERS");
        }

        private void CancelFollowerOrders(string reason)
        {
            CancelAccountsOrdersFanout(GetFollowers()
                .Where(f => f.Enabled)
                .Select(f => ResolveAccount(f.AccountID))
                .Where(account => account != null), reason, "PERF_NT8_CANCEL_FOLLOWERS");
        }

        /// <summary>
        /// A single-account flatten that audits a missing account and refuses to act on the
        /// configured leader.
        /// </summary>
        private void FlattenAccountById(string accountId, string reason)
        {
            var account = ResolveAccount(accountId);
            if (account == null)
            {
                Audit("FLATTEN_ACCOUNT_NOT_FOUND account=" + accountId);
                return;
            }

            if (IsConfiguredLeaderAccount(account))
            {
                Audit("SKIP_LEADER_FLATTEN account=" + account.Name + " reason=" + reason);
                return;
            }

            FlattenAccount(account, reason);
        }

        /// <summary>
        /// A single-account cancel with the same missing-account and leader checks as
        /// FlattenAccountById.
        /// </summary>
        private void CancelAccountOrdersById(string accountId, string reason)
        {
            var account = ResolveAccount(accountId);
            if (account == null)
            {
                Audit("CANCEL_ACCOUNT_NOT_FOUND account=" + accountId);
                return;
            }

            if (IsConfiguredLeaderAccount(account))
            {
                Audit("SKIP_LEADER_CANCEL account=" + account.Name + " reason=" + reason);
                return;
            }

            CancelAccountOrders(account, reason);
        }

        /// <summary>
        /// False when no leader is configured, so with an empty LeaderAccount every account is open
        /// to flatten and cancel.
        /// </summary>
        private bool IsConfiguredLeaderAccount(Account account)
        {
            return account != null &&
                   config != null &&
                   !string.IsNullOrWhiteSpace(config.LeaderAccount) &&
                   AccountMatches(account, config.LeaderAccount);
        }

        /// <summary>
        /// Stores an absolute expiry in UTC ticks, for example now + 10 s. A later call replaces it
        /// even if the new expiry is earlier. Interlocked makes the value safe to read from other
        /// threads.
        /// </summary>
        private void SuppressLeaderCopy(TimeSpan duration, string reason)
        {
            long untilTicks = (DateTime.UtcNow + duration).Ticks;
            Interlocked.Exchange(ref suppressLeaderCopyUntilTicks, untilTicks);
            Audit("SUPPRESS_LEADER_COPY untilUtcTicks=" + untilTicks + " reason=" + reason);
        }

        /// <summary>
        /// Inclusive: the window still counts as active at its exact expiry tick.
        /// </summary>
        private bool IsLeaderCopySuppressed()
        {
            return DateTime.UtcNow.Ticks <= Interlocked.Read(ref suppressLeaderCopyUntilTicks);
        }

        /// <summary>
        /// A FLATTEN bridge message carries no instrument, quantity or prices. Its only per-message
        /// data are a new id and the current UTC timestamp.
        /// </summary>
        private static TradeMessage CreateFlattenBridgeMessage()
        {
            return new TradeMessage
            {
                MessageID = Guid.NewGuid().ToString("N"),
                Action = SelriZo.Shared.OrderAction.FLATTEN,
                LeaderOrderID = string.Empty,
                Instrument = string.Empty,
                Side = "FLAT",
                Quantity = 0,
                OrderType = TargetOrderType.MARKET,
                LimitPrice = 0,
                StopPrice = 0,
                ParentLeaderOrderID = string.Empty,
                PositionSizeSync = 0,
                TimestampTicks = DateTime.UtcNow.Ticks
            };
        }

        private void FlattenAccount(Account account, string reason)
        {
            FlattenAccountsFanout(new[] { account }, reason, "PERF_NT8_FLATTEN_ACCOUNT");
        }

        /// <summary>
        /// Runs at most one check per account and instrument at a time; a second request for the
        /// same key is audited and ignored. The background loop checks up to three times, one
        /// second apart, and computes a signed remainder, long positive and short negative. It
        /// stops once flat, and skips an attempt while a working market order exists for that
        /// instrument. Otherwise it sends an opposing market order tagged ":retry". Example: still
        /// long 3 with no working market order gives a Sell of 3. The key is released in finally,
        /// even after an error.
        /// </summary>
        private void ScheduleFlattenVerification(Account account, Instrument instrument, string reason)
        {
            if (account == null || instrument == null)
            {
                return;
            }

            string key = account.Name + "|" + instrument.FullName;
            if (!activeFlattenVerifications.TryAdd(key, 0))
            {
                Audit("FLATTEN_VERIFY_ALREADY_ACTIVE account=" + account.Name + " instrument=" + instrument.FullName);
                return;
            }

            Task.Run(async () =>
            {
                try
                {
                    for (int attempt = 1; attempt <= 3; attempt++)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));

                        Position position = account.Positions.FirstOrDefault(p => p.Instrument == instrument);
                        int remaining = position == null || position.MarketPosition == MarketPosition.Flat
                            ? 0
                            : (position.MarketPosition == MarketPosition.Long ? position.Quantity : -position.Quantity);
                        if (remaining == 0)
                        {
                            Audit("FLATTEN_VERIFY_OK account=" + account.Name +
                                  " instrument=" + instrument.FullName +
                                  " reason=" + reason);
                            return;
                        }

                        if (account.Orders.Any(o => o.Instrument == instrument && o.OrderType == OrderType.Market && IsWorkingState(o.OrderState)))
                        {
                            continue;
                        }

                        Audit("FLATTEN_RETRY account=" + account.Name +
                              " instrument=" + instrument.FullName +
                              " remaining=" + remaining.ToString(CultureInfo.InvariantCulture) +
                              " reason=" + reason);

                        var marketAction = remaining > 0
                            ? NinjaTrader.Cbi.OrderAction.Sell
                            : NinjaTrader.Cbi.OrderAction.Buy;
                        int quantity = Math.Abs(remaining);

                        // Invoke blocks this background task until the order has been created and
                        // submitted on the dispatcher. The next one-second wait therefore starts
                        // after the submission.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Order order = account.CreateOrder(
                                instrument,
                                marketAction,
                                OrderType.Market,
                                TimeInForce.Day,
                                quantity,
                                0,
                                0,
                                string.Empty,
                                "QTB_NT8_COPY|" + reason + ":retry",
                                null);
                            account.Submit(new[] { order });
                        });
                    }
                }
                catch (Exception ex)
                {
                    Audit("FLATTEN_VERIFY_ERROR account=" + account.Name +
                          " instrument=" + instrument.FullName +
                          " error=" + ex.Message);
                }
                finally
                {
                    byte removed;
                    activeFlattenVerifications.TryRemove(key, out removed);
                }
            });
        }

        private void CancelAccountOrders(Account account, string reason)
        {
            CancelAccountsOrdersFanout(new[] { account }, reason, "PERF_NT8_CANCEL_ACCOUNT");
        }

        /// <summary>
        /// Cancels working orders on all accounts first, then flattens on the dispatcher through
        /// Task.Run and InvokeAsync, so the caller returns at once. An error on one account is
        /// audited and the loop moves on to the next. Each distinct instrument flattened gets a
        /// verification. flattenActions counts positions, not instruments. Elapsed time is measured
        /// from the call, so it includes time spent waiting in the queue.
        /// </summary>
        private void FlattenAccountsFanout(IEnumerable<Account> accounts, string reason, string perfLabel)
        {
            var watch = Stopwatch.StartNew();
            var accountArray = NormalizeAccountFanout(accounts);
            Audit("FLATTEN_ACCOUNTS_FANOUT accounts=" + accountArray.Length + " reason=" + reason);

            // The cancel phase may run inline or be queued. The flatten action is queued
            // afterwards, and its audit label ends in "_CANCEL_PHASE" so its timing appears apart
            // from the flatten.
            CancelAccountsOrdersFanout(accountArray, reason + " cancel before flatten.", perfLabel + "_CANCEL_PHASE");

            System.Action action = () =>
            {
                int submittedAccounts = 0;
                int actions = 0;

                foreach (Account account in accountArray)
                {
                    try
                    {
                        var positions = account.Positions
                            .Where(p => p.MarketPosition != MarketPosition.Flat && p.Quantity != 0)
                            .ToArray();

                        Audit("FLATTEN_ACCOUNT_POSITIONS account=" + account.Name +
                              " reason=" + reason +
                              " positions=" + positions.Length);

                        if (positions.Length == 0)
                            continue;

                        // The instruments are made distinct before the flatten call, so one
                        // instrument is passed only once even if it appears in several position
                        // rows.
                        account.Flatten(positions
                            .Select(p => p.Instrument)
                            .Distinct()
                            .ToArray());
                        foreach (Instrument instrument in positions.Select(p => p.Instrument).Distinct())
                            ScheduleFlattenVerification(account, instrument, reason);

                        submittedAccounts++;
                        actions += positions.Length;
                    }
                    catch (Exception ex)
                    {
                        Audit("FLATTEN_ERROR account=" + account.Name + " error=" + ex.Message);
                    }
                }

                watch.Stop();
                Audit(perfLabel + " accounts=" + accountArray.Length +
                      " submittedAccounts=" + submittedAccounts +
                      " flattenActions=" + actions +
                      " elapsedMs=" + watch.ElapsedMilliseconds);
            };

            Task.Run(async () => await Application.Current.Dispatcher.InvokeAsync(action));
        }

        /// <summary>
        /// Collects each account's working orders and cancels them in one call per account.
        /// Accounts with nothing to cancel are skipped and not counted. The work runs inline on the
        /// dispatcher thread, otherwise it is queued without waiting. Per-account errors are
        /// audited and the loop moves on to the next account.
        /// </summary>
        private void CancelAccountsOrdersFanout(IEnumerable<Account> accounts, string reason, string perfLabel)
        {
            var watch = Stopwatch.StartNew();
            var accountArray = NormalizeAccountFanout(accounts);
            Audit("CANCEL_ACCOUNTS_FANOUT accounts=" + accountArray.Length + " reason=" + reason);

            System.Action action = () =>
            {
                int orders = 0;
                int submittedAccounts = 0;
                foreach (Account account in accountArray)
                {
                    try
                    {
                        Order[] allWorkingOrders = account.Orders
                            .Where(o => IsWorkingState(o.OrderState))
                            .ToArray();

                        Audit("CANCEL_ACCOUNT_ORDERS account=" + account.Name +
                              " reason=" + reason +
                              " orders=" + allWorkingOrders.Length);

                        if (allWorkingOrders.Length == 0)
                        {
                            continue;
                        }

                        account.Cancel(allWorkingOrders);
                        submittedAccounts++;
                        orders += allWorkingOrders.Length;
                    }
                    catch (Exception ex)
                    {
                        Audit("CANCEL_ERROR account=" + account.Name + " error=" + ex.Message);
                    }
                }

                watch.Stop();
                Audit(perfLabel + " accounts=" + accountArray.Length +
                      " submittedAccounts=" + submittedAccounts +
                      " orders=" + orders +
                      " elapsedMs=" + watch.ElapsedMilliseconds);
            };

            if (Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Application.Current.Dispatcher.InvokeAsync(action);
            }
        }
	}
}
