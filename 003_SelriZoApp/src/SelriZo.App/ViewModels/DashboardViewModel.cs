/*
 * Keeps a trading dashboard in step with live status from two platforms and sends control commands
 * for them. Each status update, an attach, or a change to the global copy switch runs
 * UpdateDashboard on the UI dispatcher. It reads both platforms' status and cached config, builds
 * status text and colours, and merges fresh account, position, order, mismatch, alert and
 * acknowledgement rows into bound collections in place. The copy switch lives in HeartbeatService
 * rather than in this object. Relay commands forward flatten, cancel, clear and mismatch actions
 * to CommandService, and search or filter edits re-filter the account list.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.Shared;

namespace SelriZo.App.ViewModels
{
    public sealed partial class DashboardViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Shared brush instances are reused on every refresh, so assigning the same brush again to
        /// a generated observable property compares equal and raises no change notification when a
        /// platform's state has not moved.
        /// </summary>
        private static readonly SolidColorBrush GreenBrush = new SolidColorBrush(Microsoft.UI.Colors.LimeGreen);
        private static readonly SolidColorBrush OrangeBrush = new SolidColorBrush(Microsoft.UI.Colors.Orange);
        private static readonly SolidColorBrush RedBrush = new SolidColorBrush(Microsoft.UI.Colors.OrangeRed);
        private static readonly SolidColorBrush GrayBrush = new SolidColorBrush(Microsoft.UI.Colors.Gray);

        /// <summary>
        /// All four dependencies stay null when the parameterless constructor is used; every method
        /// below checks for null before touching them, so that instance shows only the initial
        /// defaults.
        /// </summary>
        private readonly StatusService? _statusService;
        private readonly CommandService? _commandService;
        private readonly ConfigService? _configService;
        private readonly DispatcherQueue? _dispatcherQueue;
        /// <summary>
        /// True while UpdateDashboard is hooked to OnStatusUpdated; Attach and Detach read it so
        /// the handler is never added twice or removed when absent.
        /// </summary>
        private bool _subscribed;

        /// <summary>
        /// The value is held in HeartbeatService, not in this instance, so the getter always
        /// reflects the shared switch. The setter returns early on no change; otherwise it writes
        /// the switch, notifies the two derived properties, and refreshes because every status
        /// string and the effective copy flags depend on it.
        /// </summary>
        public bool IsCopyingActive
        {
            get => HeartbeatService.IsCopyingActive;
            set
            {
                if (HeartbeatService.IsCopyingActive == value) return;
                HeartbeatService.SetCopyingActive(value);
                OnPropertyChanged(nameof(IsCopyingActive));
                OnPropertyChanged(nameof(CopyingText));
                OnPropertyChanged(nameof(CopyingIcon));
                UpdateDashboard();
            }
        }

        public string CopyingText => IsCopyingActive ? "Stop Copying" : "Start Copying";
        public string CopyingIcon => IsCopyingActive
            ? "\uE73E"
            : "\uE768";

        [ObservableProperty]
        private string _nt8Status = "Disconnected";

        [ObservableProperty]
        private string _quantowerStatus = "Disconnected";

        [ObservableProperty]
        private string _leaderPosition = "Flat";

        [ObservableProperty]
        private string _leaderInfo = "Leader: Not configured";

        [ObservableProperty]
        private string _lastUpdateText = "";

        [ObservableProperty]
        private SolidColorBrush _nt8StatusColor = new(Microsoft.UI.Colors.Gray);

        [ObservableProperty]
        private SolidColorBrush _quantowerStatusColor = new(Microsoft.UI.Colors.Gray);

        [ObservableProperty]
        private AccountRow? _selectedAccount;

        [ObservableProperty]
        private string _searchQuery = "";

        [ObservableProperty]
        private bool _showCopyEnabledOnly = true;

        /// <summary>
        /// AllAccounts holds every account from both platforms in display order; FilteredAccounts
        /// is the subset chosen by ApplyFilters and shares the same row instances. The other
        /// collections are rebuilt from status data on each refresh by the Update* merge methods.
        /// </summary>
        public ObservableCollection<AccountRow> AllAccounts { get; } = new();
        public ObservableCollection<AccountRow> FilteredAccounts { get; } = new();
        public ObservableCollection<PositionRow> ActivePositions { get; } = new();
        public ObservableCollection<OrderRow> ActiveOrders { get; } = new();
        public ObservableCollection<MismatchRow> ActiveMismatches { get; } = new();
        public ObservableCollection<AlertRow> ActiveAlerts { get; } = new();
        public ObservableCollection<CommandAckRow> RecentCommandAcks { get; } = new();

        /// <summary>
        /// These computed headers and the paired Has/HasNo flags have no backing field, so
        /// UpdateDashboard raises their change notifications by name after the collections are
        /// merged.
        /// </summary>
        public string PositionsTabHeader => $"Positions ({ActivePositions.Count})";
        public string OrdersTabHeader => $"Working Orders ({ActiveOrders.Count})";
        public string MismatchesTabHeader => $"Mismatches ({ActiveMismatches.Count})";
        public string AlertsTabHeader => $"Alerts ({ActiveAlerts.Count})";

        public bool HasPositions => ActivePositions.Count > 0;
        public bool HasNoPositions => ActivePositions.Count == 0;
        public bool HasOrders => ActiveOrders.Count > 0;
        public bool HasNoOrders => ActiveOrders.Count == 0;
        public bool HasMismatches => ActiveMismatches.Count > 0;
        public bool HasNoMismatches => ActiveMismatches.Count == 0;
        public bool HasAlerts => ActiveAlerts.Count > 0;
        public bool HasNoAlerts => ActiveAlerts.Count == 0;
        public bool HasCommandAcks => RecentCommandAcks.Count > 0;
        public bool HasNoCommandAcks => RecentCommandAcks.Count == 0;

        /// <summary>
        /// Creates an instance with no services or dispatcher; UpdateDashboard then enqueues
        /// nothing and all commands return without acting.
        /// </summary>
        public DashboardViewModel()
        {
        }

        /// <summary>
        /// Subscribes to status updates at once and triggers a first refresh, so the view shows
        /// current data without waiting for the next event. Dispose or Detach must be called to
        /// remove the handler from the service.
        /// </summary>
        public DashboardViewModel(
            StatusService statusService,
            CommandService commandService,
            ConfigService configService,
            DispatcherQueue dispatcherQueue)
        {
            _statusService = statusService;
            _commandService = commandService;
            _configService = configService;
            _dispatcherQueue = dispatcherQueue;
            _statusService.OnStatusUpdated += UpdateDashboard;
            _subscribed = true;

            UpdateDashboard();
        }

        public void Dispose()
        {
            Detach();
        }

        /// <summary>
        /// Unhooks from status updates while keeping current data on screen; safe to call
        /// repeatedly or when no service exists, because the flag check returns first.
        /// </summary>
        public void Detach()
        {
            if (_statusService is null || !_subscribed) return;
            _statusService.OnStatusUpdated -= UpdateDashboard;
            _subscribed = false;
        }

        /// <summary>
        /// Re-subscribes after Detach and refreshes immediately, because updates raised while
        /// detached were not seen.
        /// </summary>
        public void Attach()
        {
            if (_statusService is null || _subscribed) return;
            _statusService.OnStatusUpdated += UpdateDashboard;
            _subscribed = true;
            UpdateDashboard();
        }

        /// <summary>
        /// All work runs inside TryEnqueue on the stored dispatcher queue, so the bound collections
        /// and properties are changed only on that queue's thread whichever thread raised the
        /// event. If the queue is null or TryEnqueue returns false, this refresh is skipped.
        /// </summary>
        private void UpdateDashboard()
        {
            _dispatcherQueue?.TryEnqueue(() =>
            {
                if (_statusService is null) return;
                var nt8Status = _statusService.Nt8Status;
                var quantowerStatus = _statusService.QuantowerStatus;
                // When no config service exists, fresh default config objects stand in, so the
                // steps below never see null config.
                var nt8Config = _configService?.GetNt8ConfigCached() ?? new Nt8ConfigFile();
                var quantowerConfig = _configService?.GetQuantowerConfigCached() ?? new QuantowerConfigFile();

                var nt8CopyEnabled = nt8Config.Enabled;
                var quantowerCopyEnabled = quantowerConfig.Enabled;
                var globalCopyingEnabled = IsCopyingActive;
                // A platform copies only when the global switch is on, its config is enabled, and
                // its status is running and not stale. For example, global on, config on, running
                // but stale gives false, and its accounts then show as disabled.
                var nt8EffectiveCopy = globalCopyingEnabled && nt8CopyEnabled && nt8Status.IsRunning && !nt8Status.IsStale;
                var quantowerEffectiveCopy = globalCopyingEnabled && quantowerCopyEnabled && quantowerStatus.IsRunning && !quantowerStatus.IsStale;

                // The four-way choice tests IsRunning before IsStale, so a platform that reports
                // both shows as Connected. With 3 accounts, global on and config on this gives
                // "Connected (3 accounts)" in green; with the global switch off the same case
                // reads "Paused (3 accounts)" in gray. Any platform with no accounts falls to
                // Disconnected in red whatever its flags.
                if (nt8Status.IsRunning && nt8Status.Accounts.Count > 0)
                {
                    Nt8Status = !globalCopyingEnabled
                        ? $"Paused ({nt8Status.Accounts.Count} accounts)"
                        : nt8CopyEnabled ? $"Connected ({nt8Status.Accounts.Count} accounts)" : $"Copy disabled ({nt8Status.Accounts.Count} accounts)";
                    Nt8StatusColor = !globalCopyingEnabled
                        ? GrayBrush
                        : nt8CopyEnabled ? GreenBrush : GrayBrush;
                }
                else if (nt8Status.IsStale && nt8Status.Accounts.Count > 0)
                {
                    Nt8Status = !globalCopyingEnabled
                        ? $"Paused / stale ({nt8Status.Accounts.Count} accounts)"
                        : nt8CopyEnabled ? $"Stale ({nt8Status.Accounts.Count} accounts)" : $"Copy disabled / stale ({nt8Status.Accounts.Count} accounts)";
                    Nt8StatusColor = !globalCopyingEnabled
                        ? GrayBrush
                        : nt8CopyEnabled ? RedBrush : GrayBrush;
                }
                else if (nt8Status.Accounts.Count > 0)
                {
                    Nt8Status = !globalCopyingEnabled
                        ? $"Paused ({nt8Status.Accounts.Count} accounts)"
                        : nt8CopyEnabled ? $"Loaded ({nt8Status.Accounts.Count} accounts)" : $"Copy disabled ({nt8Status.Accounts.Count} accounts)";
                    Nt8StatusColor = !globalCopyingEnabled
                        ? GrayBrush
                        : nt8CopyEnabled ? OrangeBrush : GrayBrush;
                }
                else
                {
                    Nt8Status = "Disconnected";
                    Nt8StatusColor = RedBrush;
                }

                // Same four-way status choice and colours as above, applied to the second
                // platform's status and config.
                if (quantowerStatus.IsRunning && quantowerStatus.Accounts.Count > 0)
                {
                    QuantowerStatus = !globalCopyingEnabled
                        ? $"Paused ({quantowerStatus.Accounts.Count} accounts)"
                        : quantowerCopyEnabled ? $"Connected ({quantowerStatus.Accounts.Count} accounts)" : $"Copy disabled ({quantowerStatus.Accounts.Count} accounts)";
                    QuantowerStatusColor = !globalCopyingEnabled
                        ? GrayBrush
                        : quantowerCopyEnabled ? GreenBrush : GrayBrush;
                }
                else if (quantowerStatus.IsStale && quantowerStatus.Accounts.Count > 0)
                {
                    QuantowerStatus = !globalCopyingEnabled
                        ? $"Paused / stale ({quantowerStatus.Accounts.Count} accounts)"
                        : quantowerCopyEnabled ? $"Stale ({quantowerStatus.Accounts.Count} accounts)" : $"Copy disabled / stale ({quantowerStatus.Accounts.Count} accounts)";
                    QuantowerStatusColor = !globalCopyingEnabled
                        ? GrayBrush
                        : quantowerCopyEnabled ? RedBrush : GrayBrush;
                }
                else if (quantowerStatus.Accounts.Count > 0)
                {
                    QuantowerStatus = !globalCopyingEnabled
                        ? $"Paused ({quantowerStatus.Accounts.Count} accounts)"
                        : quantowerCopyEnabled ? $"Loaded ({quantowerStatus.Accounts.Count} accounts)" : $"Copy disabled ({quantowerStatus.Accounts.Count} accounts)";
                    QuantowerStatusColor = !globalCopyingEnabled
                        ? GrayBrush
                        : quantowerCopyEnabled ? OrangeBrush : GrayBrush;
                }
                else
                {
                    QuantowerStatus = "Disconnected";
                    QuantowerStatusColor = RedBrush;
                }

                // Selection is captured by id and platform before the merge, because
                // UpdateAccounts may remove the selected row or ApplyFilters may drop it from the
                // filtered view.
                var previouslySelectedId = SelectedAccount?.AccountID;
                var previouslySelectedPlatform = SelectedAccount?.Platform;
                // The leader platform always comes from the NT8 config, while the leader name
                // comes from the NT8 config when non-blank and otherwise from the other config.
                var leaderPlatform = nt8Config.LeaderPlatform;
                var leaderName = !string.IsNullOrWhiteSpace(nt8Config.LeaderAccount)
                    ? nt8Config.LeaderAccount
                    : quantowerConfig.LeaderAccount;

                // Rows from both platforms are joined and sorted with the leader first, then by
                // platform, display name and account id, all compared case-insensitively; this
                // order is the index target that UpdateAccounts moves rows into.
                var dashboardSourceAccounts = BuildDashboardAccounts(nt8Status.Accounts, nt8Config, "NT8", nt8EffectiveCopy, leaderPlatform, leaderName)
                    .Concat(BuildDashboardAccounts(quantowerStatus.Accounts, quantowerConfig, "Quantower", quantowerEffectiveCopy, leaderPlatform, leaderName))
                    .OrderByDescending(a => a.IsLeader)
                    .ThenBy(a => a.Platform, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(a => a.DisplayName, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(a => a.AccountID, StringComparer.OrdinalIgnoreCase)
                    .ToList();

                UpdateAccounts(AllAccounts, dashboardSourceAccounts);
                ApplyFilters();

                // Restore selection if the account still exists
                if (!string.IsNullOrEmpty(previouslySelectedId))
                {
                    // This lookup uses ordinal, case-sensitive equality on AccountID, unlike
                    // SameAccount, which ignores case.
                    var found = AllAccounts.FirstOrDefault(a => a.AccountID == previouslySelectedId && a.Platform == previouslySelectedPlatform);
                    if (found != null) SelectedAccount = found;
                }

                var positions = nt8Status.Positions.Concat(quantowerStatus.Positions).ToList();
                var orders = nt8Status.Orders.Concat(quantowerStatus.Orders).ToList();
                var alerts = _statusService.Alerts.ToList();
                var commandAcks = _statusService.CommandAcks.ToList();

                LeaderInfo = !string.IsNullOrWhiteSpace(leaderName)
                    ? $"Leader: {FormatLeaderPlatform(leaderPlatform)} / {leaderName}"
                    : "Leader: Not configured";

                if (!string.IsNullOrEmpty(leaderName))
                {
                    // The leader's position is matched on account name and on the platform string
                    // made by FormatLeaderPlatform, so it is found only if position rows carry
                    // that same platform text; quantities within 0.000001 of zero count as flat.
                    var leaderPos = positions.FirstOrDefault(p =>
                        string.Equals(p.AccountID, leaderName, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(p.Platform, FormatLeaderPlatform(leaderPlatform), StringComparison.OrdinalIgnoreCase) &&
                        Math.Abs(p.Quantity) > 0.000001);
                    LeaderPosition = leaderPos != null
                        ? $"{leaderPos.Side} {leaderPos.Quantity} ({leaderPos.Instrument})"
                        : "Flat";
                }
                else
                {
                    LeaderPosition = "Flat";
                }

                // Positions with a magnitude of 0.000001 or less are dropped, so a quantity of -2
                // is shown but 0.0000001 is not; the rest are ordered by platform, account,
                // instrument and side to match SamePosition's key.
                UpdatePositions(ActivePositions, positions
                    .Where(p => Math.Abs(p.Quantity) > 0.000001)
                    .OrderBy(p => p.Platform, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(p => p.AccountID, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(p => p.Instrument, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(p => p.Side, StringComparer.OrdinalIgnoreCase)
                    .ToList());

                UpdateOrders(ActiveOrders, orders
                    .OrderBy(o => o.Platform, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(o => o.AccountID, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(o => o.Instrument, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(o => o.OrderID, StringComparer.OrdinalIgnoreCase)
                    .ToList());

                // Mismatch rows come from the same alert snapshot, so the Mismatches and Alerts
                // tabs always reflect one read of _statusService.Alerts.
                var mismatches = BuildMismatchRows(alerts);
                UpdateMismatches(ActiveMismatches, mismatches);
                UpdateAlerts(ActiveAlerts, alerts);
                UpdateCommandAcks(RecentCommandAcks, commandAcks);

                // Local wall-clock time of this refresh, formatted to the second.
                LastUpdateText = $"Last update: {DateTime.Now:HH:mm:ss}";
                // IsCopyingActive and its derived texts are re-raised on every refresh because the
                // getter reads state this view model does not own; the count-based headers and
                // flags follow, after the collections have settled.
                OnPropertyChanged(nameof(IsCopyingActive));
                OnPropertyChanged(nameof(CopyingText));
                OnPropertyChanged(nameof(CopyingIcon));
                OnPropertyChanged(nameof(PositionsTabHeader));
                OnPropertyChanged(nameof(OrdersTabHeader));
                OnPropertyChanged(nameof(MismatchesTabHeader));
                OnPropertyChanged(nameof(AlertsTabHeader));
                OnPropertyChanged(nameof(HasPositions));
                OnPropertyChanged(nameof(HasNoPositions));
                OnPropertyChanged(nameof(HasOrders));
                OnPropertyChanged(nameof(HasNoOrders));
                OnPropertyChanged(nameof(HasMismatches));
                OnPropertyChanged(nameof(HasNoMismatches));
                OnPropertyChanged(nameof(HasAlerts));
                OnPropertyChanged(nameof(HasNoAlerts));
                OnPropertyChanged(nameof(HasCommandAcks));
                OnPropertyChanged(nameof(HasNoCommandAcks));
            });
        }

        /// <summary>
        /// Flips the shared switch through the property setter, which also notifies and refreshes.
        /// </summary>
        [RelayCommand]
        private void ToggleCopying()
        {
            IsCopyingActive = !IsCopyingActive;
        }

        [RelayCommand]
        private void FlattenSelected()
        {
            if (SelectedAccount is null || _commandService is null) return;
            _commandService.SendCommand(
                ControlCommandAction.FlattenAccount,
                ParsePlatform(SelectedAccount.Platform),
                SelectedAccount.AccountID,
                "Control Center");
        }

        [RelayCommand]
        private void CancelSelected()
        {
            if (SelectedAccount is null || _commandService is null) return;
            _commandService.SendCommand(
                ControlCommandAction.CancelAccountOrders,
                ParsePlatform(SelectedAccount.Platform),
                SelectedAccount.AccountID,
                "Control Center");
        }

        [RelayCommand]
        private void FlattenAll()
        {
            if (_commandService is null) return;
            _commandService.SendCommand(ControlCommandAction.FlattenAll, ControlPlatform.All, "", "Control Center");
        }

        [RelayCommand]
        private void CancelAll()
        {
            if (_commandService is null) return;
            _commandService.SendCommand(ControlCommandAction.CancelAllOrders, ControlPlatform.All, "", "Control Center");
        }

        [RelayCommand]
        private void ClearAlerts()
        {
            if (_commandService is null) return;
            _commandService.SendCommand(ControlCommandAction.ClearAlerts, ControlPlatform.All, "", "Control Center");
        }

        [RelayCommand]
        private void SynchronizeMismatch(MismatchRow? row)
        {
            if (row is null || _commandService is null) return;
            _commandService.SendCommand(
                ControlCommandAction.SynchronizeMismatch,
                ParsePlatform(row.Platform),
                row.AccountID,
                row.Instrument);
        }

        [RelayCommand]
        private void IgnoreMismatch(MismatchRow? row)
        {
            if (row is null || _commandService is null) return;
            _commandService.SendCommand(
                ControlCommandAction.IgnoreMismatch,
                ParsePlatform(row.Platform),
                row.AccountID,
                row.Instrument);
        }

        [RelayCommand]
        private void FlattenMismatchAccount(MismatchRow? row)
        {
            if (row is null || _commandService is null) return;
            _commandService.SendCommand(
                ControlCommandAction.FlattenAccount,
                ParsePlatform(row.Platform),
                row.AccountID,
                "Manual mismatch flatten.");
        }

        /// <summary>
        /// Generated-property hooks call ApplyFilters on every keystroke or toggle, so the filtered
        /// list is recomputed from AllAccounts without waiting for a status update.
        /// </summary>
        partial void OnSearchQueryChanged(string value)
        {
            ApplyFilters();
        }

        partial void OnShowCopyEnabledOnlyChanged(bool value)
        {
            ApplyFilters();
        }

        /// <summary>
        /// The query is trimmed and matched as a case-insensitive substring of AccountID,
        /// DisplayName or Platform; for example "nt8" keeps every NT8 row. With ShowCopyEnabledOnly
        /// set, a row must also be copy-enabled or be the leader, so the leader always stays
        /// visible.
        /// </summary>
        private void ApplyFilters()
        {
            var query = SearchQuery?.Trim() ?? "";
            var desired = AllAccounts
                .Where(acct =>
                {
                    var matchesQuery = string.IsNullOrEmpty(query) ||
                        acct.AccountID.Contains(query, StringComparison.OrdinalIgnoreCase) ||
                        acct.DisplayName.Contains(query, StringComparison.OrdinalIgnoreCase) ||
                        acct.Platform.Contains(query, StringComparison.OrdinalIgnoreCase);

                    var matchesCopy = !ShowCopyEnabledOnly || acct.CopyEnabled || acct.IsLeader;
                    return matchesQuery && matchesCopy;
                })
                .ToList();

            UpdateFilteredAccounts(desired);
        }

        /// <summary>
        /// Merges desired into target without replacing surviving rows, which keeps object identity
        /// for bindings and selection. Pass one removes rows absent from desired, walking backward
        /// so RemoveAt keeps the remaining indices valid. Pass two inserts new rows or copies
        /// fields into the existing one and moves it to its desired index. Example: target [A,B,C],
        /// desired [C,A,D]: B is removed giving [A,C]; C moves to 0 giving [C,A]; A is already at
        /// 1; D is inserted at 2 giving [C,A,D].
        /// </summary>
        private static void UpdateAccounts(ObservableCollection<AccountRow> target, IReadOnlyList<AccountRow> desired)
        {
            for (var i = target.Count - 1; i >= 0; i--)
            {
                var existing = target[i];
                if (!desired.Any(row => SameAccount(row, existing)))
                {
                    target.RemoveAt(i);
                }
            }

            for (var desiredIndex = 0; desiredIndex < desired.Count; desiredIndex++)
            {
                var source = desired[desiredIndex];
                var existing = target.FirstOrDefault(row => SameAccount(row, source));
                if (existing is null)
                {
                    // Math.Min keeps the insert index within range when earlier desired rows were
                    // not yet placed.
                    target.Insert(Math.Min(desiredIndex, target.Count), source);
                    continue;
                }

                CopyAccount(source, existing);

                var currentIndex = target.IndexOf(existing);
                if (currentIndex != desiredIndex && desiredIndex < target.Count)
                {
                    target.Move(currentIndex, desiredIndex);
                }
            }
        }

        /// <summary>
        /// Turns raw status rows for one platform into dashboard rows. Follower settings are found
        /// by AccountID in a lookup built from the config; an account with no follower entry gets
        /// account copy off and keeps its own multiplier. Iteration is deferred, so the work
        /// happens when UpdateDashboard sorts the joined sequence.
        /// </summary>
        private static IEnumerable<AccountRow> BuildDashboardAccounts(
            IEnumerable<AccountRow> sourceAccounts,
            Nt8ConfigFile config,
            string platform,
            bool platformCopyEnabled,
            BridgeLeaderPlatform leaderPlatform,
            string leaderAccount)
        {
            var followers = FollowerLookup.Build(config.Followers, f => f.AccountID);

            foreach (var source in sourceAccounts)
            {
                followers.TryGetValue(source.AccountID, out var follower);
                yield return CloneAccountForDashboard(
                    source,
                    platform,
                    platformCopyEnabled,
                    follower?.Enabled ?? false,
                    follower?.Multiplier ?? source.Multiplier,
                    IsLeaderAccount(platform, source.AccountID, leaderPlatform, leaderAccount));
            }
        }

        /// <summary>
        /// Same projection as the overload above, taking follower settings from the second
        /// platform's config type.
        /// </summary>
        private static IEnumerable<AccountRow> BuildDashboardAccounts(
            IEnumerable<AccountRow> sourceAccounts,
            QuantowerConfigFile config,
            string platform,
            bool platformCopyEnabled,
            BridgeLeaderPlatform leaderPlatform,
            string leaderAccount)
        {
            var followers = FollowerLookup.Build(config.Followers, f => f.AccountID);

            foreach (var source in sourceAccounts)
            {
                followers.TryGetValue(source.AccountID, out var follower);
                yield return CloneAccountForDashboard(
                    source,
                    platform,
                    platformCopyEnabled,
                    follower?.Enabled ?? false,
                    follower?.Multiplier ?? source.Multiplier,
                    IsLeaderAccount(platform, source.AccountID, leaderPlatform, leaderAccount));
            }
        }


        /// <summary>
        /// Builds a new row instead of changing the status service's row, and overrides Platform
        /// with the caller's label. CopyEnabled needs platform copy, follower copy and a
        /// non-disabled source; Disabled is also forced on when platform copy is off. Example: an
        /// enabled follower on a stale platform gets CopyEnabled false and Disabled true.
        /// </summary>
        private static AccountRow CloneAccountForDashboard(
            AccountRow source,
            string platform,
            bool platformCopyEnabled,
            bool accountCopyEnabled,
            double multiplier,
            bool isLeader)
        {
            return new AccountRow
            {
                Platform = platform,
                AccountID = source.AccountID,
                DisplayName = source.DisplayName,
                IsFollower = source.IsFollower,
                IsLeader = isLeader,
                CopyEnabled = platformCopyEnabled && accountCopyEnabled && !source.Disabled,
                Disabled = source.Disabled || !platformCopyEnabled,
                Balance = source.Balance,
                CashValue = source.CashValue,
                NetLiquidation = source.NetLiquidation,
                DailyPnl = source.DailyPnl,
                Multiplier = multiplier,
                ProfitTarget = source.ProfitTarget,
                MaxLoss = source.MaxLoss,
                RiskStatus = source.RiskStatus,
                RiskReason = source.RiskReason,
                TrailingDrawdownLimit = source.TrailingDrawdownLimit,
                AccountBalanceFloor = source.AccountBalanceFloor,
                TrailingDrawdownFloor = source.TrailingDrawdownFloor,
                DistanceToRiskLimit = source.DistanceToRiskLimit,
                DailyLossRemaining = source.DailyLossRemaining,
                TrailingDrawdownRemaining = source.TrailingDrawdownRemaining,
                DailyLossResetTime = source.DailyLossResetTime,
                RiskWarningBuffer = source.RiskWarningBuffer,
                ContractLimit = source.ContractLimit,
                ContractWarningBuffer = source.ContractWarningBuffer,
                CurrentMiniContracts = source.CurrentMiniContracts,
                MaxOpenPositions = source.MaxOpenPositions,
                MaxOpenContracts = source.MaxOpenContracts,
                AutoDisableNearLimit = source.AutoDisableNearLimit,
                NearLimitAction = source.NearLimitAction,
                HardLimitAction = source.HardLimitAction,
                Positions = source.Positions,
                Orders = source.Orders,
                EmergencySlEnabled = source.EmergencySlEnabled,
                EmergencyRiskValue = source.EmergencyRiskValue,
                EmergencySlTicks = source.EmergencySlTicks,
                StopDrawdownBalance = source.StopDrawdownBalance,
                IntradayStopDrawdownBalance = source.IntradayStopDrawdownBalance
            };
        }

        /// <summary>
        /// Any value other than Quantower maps to the "NT8" label, and this text is what platform
        /// strings are compared against for leader detection.
        /// </summary>
        private static string FormatLeaderPlatform(BridgeLeaderPlatform platform)
        {
            return platform == BridgeLeaderPlatform.Quantower ? "Quantower" : "NT8";
        }

        /// <summary>
        /// A blank leader name means no row is the leader; otherwise both the platform label and
        /// the account id must match, ignoring case.
        /// </summary>
        private static bool IsLeaderAccount(
            string platform,
            string accountId,
            BridgeLeaderPlatform leaderPlatform,
            string leaderAccount)
        {
            if (string.IsNullOrWhiteSpace(leaderAccount))
                return false;

            return string.Equals(platform, FormatLeaderPlatform(leaderPlatform), StringComparison.OrdinalIgnoreCase)
                && string.Equals(accountId, leaderAccount, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keeps FilteredAccounts in the order of desired using the same remove-then-insert-or-move
        /// passes as UpdateAccounts. It matches with Contains and IndexOf, so rows are compared by
        /// AccountRow's own equality rather than SameAccount; the same instances recur because
        /// desired is drawn from AllAccounts, whose rows UpdateAccounts keeps in place.
        /// </summary>
        private void UpdateFilteredAccounts(IReadOnlyList<AccountRow> desired)
        {
            for (var i = FilteredAccounts.Count - 1; i >= 0; i--)
            {
                if (!desired.Contains(FilteredAccounts[i]))
                {
                    FilteredAccounts.RemoveAt(i);
                }
            }

            for (var desiredIndex = 0; desiredIndex < desired.Count; desiredIndex++)
            {
                var account = desired[desiredIndex];
                var currentIndex = FilteredAccounts.IndexOf(account);
                if (currentIndex < 0)
                {
                    FilteredAccounts.Insert(Math.Min(desiredIndex, FilteredAccounts.Count), account);
                    continue;
                }

                if (currentIndex != desiredIndex)
                {
                    FilteredAccounts.Move(currentIndex, desiredIndex);
                }
            }
        }

        /// <summary>
        /// Identity key for account rows: platform and account id, both case-insensitive, so one
        /// account id on two platforms yields two rows.
        /// </summary>
        private static bool SameAccount(AccountRow left, AccountRow right)
        {
            return string.Equals(left.Platform, right.Platform, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.AccountID, right.AccountID, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same two-pass merge as UpdateAccounts, keyed by SamePosition; a position whose side
        /// flips counts as a different row, so the old one is removed and a new one inserted.
        /// </summary>
        private static void UpdatePositions(ObservableCollection<PositionRow> target, IReadOnlyList<PositionRow> desired)
        {
            for (var i = target.Count - 1; i >= 0; i--)
            {
                if (!desired.Any(row => SamePosition(row, target[i])))
                {
                    target.RemoveAt(i);
                }
            }

            for (var desiredIndex = 0; desiredIndex < desired.Count; desiredIndex++)
            {
                var source = desired[desiredIndex];
                var existing = target.FirstOrDefault(row => SamePosition(row, source));
                if (existing is null)
                {
                    target.Insert(Math.Min(desiredIndex, target.Count), source);
                    continue;
                }

                CopyPosition(source, existing);

                var currentIndex = target.IndexOf(existing);
                if (currentIndex != desiredIndex && desiredIndex < target.Count)
                {
                    target.Move(currentIndex, desiredIndex);
                }
            }
        }

        /// <summary>
        /// Same two-pass merge keyed by SameOrder, so an order keeps its row while its state,
        /// prices or quantity change.
        /// </summary>
        private static void UpdateOrders(ObservableCollection<OrderRow> target, IReadOnlyList<OrderRow> desired)
        {
            for (var i = target.Count - 1; i >= 0; i--)
            {
                if (!desired.Any(row => SameOrder(row, target[i])))
                {
                    target.RemoveAt(i);
                }
            }

            for (var desiredIndex = 0; desiredIndex < desired.Count; desiredIndex++)
            {
                var source = desired[desiredIndex];
                var existing = target.FirstOrDefault(row => SameOrder(row, source));
                if (existing is null)
                {
                    target.Insert(Math.Min(desiredIndex, target.Count), source);
                    continue;
                }

                CopyOrder(source, existing);

                var currentIndex = target.IndexOf(existing);
                if (currentIndex != desiredIndex && desiredIndex < target.Count)
                {
                    target.Move(currentIndex, desiredIndex);
                }
            }
        }

        /// <summary>
        /// Same two-pass merge keyed by SameAlert, keeping the order of the status service's alert
        /// list.
        /// </summary>
        private static void UpdateAlerts(ObservableCollection<AlertRow> target, IReadOnlyList<AlertRow> desired)
        {
            for (var i = target.Count - 1; i >= 0; i--)
            {
                if (!desired.Any(row => SameAlert(row, target[i])))
                {
                    target.RemoveAt(i);
                }
            }

            for (var desiredIndex = 0; desiredIndex < desired.Count; desiredIndex++)
            {
                var source = desired[desiredIndex];
                var existing = target.FirstOrDefault(row => SameAlert(row, source));
                if (existing is null)
                {
                    target.Insert(Math.Min(desiredIndex, target.Count), source);
                    continue;
                }

                CopyAlert(source, existing);

                var currentIndex = target.IndexOf(existing);
                if (currentIndex != desiredIndex && desiredIndex < target.Count)
                {
                    target.Move(currentIndex, desiredIndex);
                }
            }
        }

        /// <summary>
        /// Same two-pass merge keyed by SameMismatch; BuildMismatchRows has already reduced the
        /// input to one row per key.
        /// </summary>
        private static void UpdateMismatches(ObservableCollection<MismatchRow> target, IReadOnlyList<MismatchRow> desired)
        {
            for (var i = target.Count - 1; i >= 0; i--)
            {
                if (!desired.Any(row => SameMismatch(row, target[i])))
                {
                    target.RemoveAt(i);
                }
            }

            for (var desiredIndex = 0; desiredIndex < desired.Count; desiredIndex++)
            {
                var source = desired[desiredIndex];
                var existing = target.FirstOrDefault(row => SameMismatch(row, source));
                if (existing is null)
                {
                    target.Insert(Math.Min(desiredIndex, target.Count), source);
                    continue;
                }

                CopyMismatch(source, existing);

                var currentIndex = target.IndexOf(existing);
                if (currentIndex != desiredIndex && desiredIndex < target.Count)
                {
                    target.Move(currentIndex, desiredIndex);
                }
            }
        }

        /// <summary>
        /// Same two-pass merge keyed only by CommandId, so a later status for the same command
        /// updates its existing row.
        /// </summary>
        private static void UpdateCommandAcks(ObservableCollection<CommandAckRow> target, IReadOnlyList<CommandAckRow> desired)
        {
            for (var i = target.Count - 1; i >= 0; i--)
            {
                if (!desired.Any(row => SameCommandAck(row, target[i])))
                {
                    target.RemoveAt(i);
                }
            }

            for (var desiredIndex = 0; desiredIndex < desired.Count; desiredIndex++)
            {
                var source = desired[desiredIndex];
                var existing = target.FirstOrDefault(row => SameCommandAck(row, source));
                if (existing is null)
                {
                    target.Insert(Math.Min(desiredIndex, target.Count), source);
                    continue;
                }

                CopyCommandAck(source, existing);

                var currentIndex = target.IndexOf(existing);
                if (currentIndex != desiredIndex && desiredIndex < target.Count)
                {
                    target.Move(currentIndex, desiredIndex);
                }
            }
        }

        /// <summary>
        /// Position key: platform, account, instrument and side, all case-insensitive.
        /// </summary>
        private static bool SamePosition(PositionRow left, PositionRow right)
        {
            return string.Equals(left.Platform, right.Platform, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.AccountID, right.AccountID, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Instrument, right.Instrument, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Side, right.Side, StringComparison.OrdinalIgnoreCase);
        }

        private static bool PositionEquals(PositionRow left, PositionRow right)
        {
            return SamePosition(left, right) &&
                   NearlyEqual(left.Quantity, right.Quantity) &&
                   NearlyEqual(left.AveragePrice, right.AveragePrice) &&
                   NearlyEqual(left.UnrealizedPnl, right.UnrealizedPnl);
        }

        /// <summary>
        /// Order key: platform, account and order id; instrument and other details are copied on
        /// update, not compared.
        /// </summary>
        private static bool SameOrder(OrderRow left, OrderRow right)
        {
            return string.Equals(left.Platform, right.Platform, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.AccountID, right.AccountID, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.OrderID, right.OrderID, StringComparison.OrdinalIgnoreCase);
        }

        private static bool OrderEquals(OrderRow left, OrderRow right)
        {
            return SameOrder(left, right) &&
                   string.Equals(left.Instrument, right.Instrument, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Side, right.Side, StringComparison.OrdinalIgnoreCase) &&
                   NearlyEqual(left.Quantity, right.Quantity) &&
                   string.Equals(left.Type, right.Type, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.State, right.State, StringComparison.OrdinalIgnoreCase) &&
                   NearlyEqual(left.LimitPrice, right.LimitPrice) &&
                   NearlyEqual(left.StopPrice, right.StopPrice);
        }

        /// <summary>
        /// If either row has a non-blank AlertId, only ids are compared, so a row with an id never
        /// matches one without. Otherwise time, severity, source, account, code and message must
        /// all match; time and message compare ordinally, the rest ignore case, and instrument is
        /// not part of the key.
        /// </summary>
        private static bool SameAlert(AlertRow left, AlertRow right)
        {
            if (!string.IsNullOrWhiteSpace(left.AlertId) || !string.IsNullOrWhiteSpace(right.AlertId))
            {
                return string.Equals(left.AlertId, right.AlertId, StringComparison.OrdinalIgnoreCase);
            }

            return string.Equals(left.Time, right.Time, StringComparison.Ordinal) &&
                   string.Equals(left.Severity, right.Severity, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Source, right.Source, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.AccountID, right.AccountID, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Code, right.Code, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Message, right.Message, StringComparison.Ordinal);
        }

        private static bool AlertEquals(AlertRow left, AlertRow right)
        {
            return SameAlert(left, right) &&
                   string.Equals(left.Instrument, right.Instrument, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Mismatch key: platform, account and instrument, ignoring case; it matches the grouping
        /// key used in BuildMismatchRows.
        /// </summary>
        private static bool SameMismatch(MismatchRow left, MismatchRow right)
        {
            return string.Equals(left.Platform, right.Platform, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.AccountID, right.AccountID, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Instrument, right.Instrument, StringComparison.OrdinalIgnoreCase);
        }

        private static bool MismatchEquals(MismatchRow left, MismatchRow right)
        {
            return SameMismatch(left, right) &&
                   string.Equals(left.Time, right.Time, StringComparison.Ordinal) &&
                   string.Equals(left.Code, right.Code, StringComparison.OrdinalIgnoreCase) &&
                   NearlyEqual(left.LeaderTarget, right.LeaderTarget) &&
                   NearlyEqual(left.FollowerActual, right.FollowerActual) &&
                   NearlyEqual(left.Delta, right.Delta) &&
                   string.Equals(left.Message, right.Message, StringComparison.Ordinal);
        }

        private static bool SameCommandAck(CommandAckRow left, CommandAckRow right)
        {
            return string.Equals(left.CommandId, right.CommandId, StringComparison.OrdinalIgnoreCase);
        }

        private static bool CommandAckEquals(CommandAckRow left, CommandAckRow right)
        {
            return SameCommandAck(left, right) &&
                   string.Equals(left.Status, right.Status, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(left.Message, right.Message, StringComparison.Ordinal);
        }

        private static bool NearlyEqual(double left, double right)
        {
            return Math.Abs(left - right) < 0.000001;
        }

        /// <summary>
        /// Copies every field onto the kept instance so bound views see the new values while the
        /// object, and any selection holding it, stays the same.
        /// </summary>
        private static void CopyAccount(AccountRow source, AccountRow target)
        {
            target.Platform = source.Platform;
            target.AccountID = source.AccountID;
            target.DisplayName = source.DisplayName;
            target.IsFollower = source.IsFollower;
            target.IsLeader = source.IsLeader;
            target.CopyEnabled = source.CopyEnabled;
            target.Disabled = source.Disabled;
            target.Balance = source.Balance;
            target.CashValue = source.CashValue;
            target.NetLiquidation = source.NetLiquidation;
            target.DailyPnl = source.DailyPnl;
            target.Multiplier = source.Multiplier;
            target.ProfitTarget = source.ProfitTarget;
            target.MaxLoss = source.MaxLoss;
            target.RiskStatus = source.RiskStatus;
            target.RiskReason = source.RiskReason;
            target.TrailingDrawdownLimit = source.TrailingDrawdownLimit;
            target.AccountBalanceFloor = source.AccountBalanceFloor;
            target.TrailingDrawdownFloor = source.TrailingDrawdownFloor;
            target.DistanceToRiskLimit = source.DistanceToRiskLimit;
            target.DailyLossRemaining = source.DailyLossRemaining;
            target.TrailingDrawdownRemaining = source.TrailingDrawdownRemaining;
            target.DailyLossResetTime = source.DailyLossResetTime;
            target.RiskWarningBuffer = source.RiskWarningBuffer;
            target.ContractLimit = source.ContractLimit;
            target.ContractWarningBuffer = source.ContractWarningBuffer;
            target.CurrentMiniContracts = source.CurrentMiniContracts;
            target.MaxOpenPositions = source.MaxOpenPositions;
            target.MaxOpenContracts = source.MaxOpenContracts;
            target.AutoDisableNearLimit = source.AutoDisableNearLimit;
            target.NearLimitAction = source.NearLimitAction;
            target.HardLimitAction = source.HardLimitAction;
            target.Positions = source.Positions;
            target.Orders = source.Orders;
            target.EmergencySlEnabled = source.EmergencySlEnabled;
            target.EmergencyRiskValue = source.EmergencyRiskValue;
            target.EmergencySlTicks = source.EmergencySlTicks;
            target.StopDrawdownBalance = source.StopDrawdownBalance;
            target.IntradayStopDrawdownBalance = source.IntradayStopDrawdownBalance;
        }

        private static void CopyPosition(PositionRow source, PositionRow target)
        {
            target.Platform = source.Platform;
            target.AccountID = source.AccountID;
            target.Instrument = source.Instrument;
            target.Side = source.Side;
            target.Quantity = source.Quantity;
            target.AveragePrice = source.AveragePrice;
            target.UnrealizedPnl = source.UnrealizedPnl;
        }

        private static void CopyOrder(OrderRow source, OrderRow target)
        {
            target.Platform = source.Platform;
            target.AccountID = source.AccountID;
            target.OrderID = source.OrderID;
            target.Instrument = source.Instrument;
            target.Side = source.Side;
            target.Quantity = source.Quantity;
            target.Type = source.Type;
            target.State = source.State;
            target.LimitPrice = source.LimitPrice;
            target.StopPrice = source.StopPrice;
        }

        private static void CopyAlert(AlertRow source, AlertRow target)
        {
            target.AlertId = source.AlertId;
            target.Time = source.Time;
            target.Severity = source.Severity;
            target.Source = source.Source;
            target.AccountID = source.AccountID;
            target.Instrument = source.Instrument;
            target.Code = source.Code;
            target.Message = source.Message;
        }

        private static void CopyMismatch(MismatchRow source, MismatchRow target)
        {
            target.Time = source.Time;
            target.Platform = source.Platform;
            target.AccountID = source.AccountID;
            target.Instrument = source.Instrument;
            target.Code = source.Code;
            target.LeaderTarget = source.LeaderTarget;
            target.FollowerActual = source.FollowerActual;
            target.Delta = source.Delta;
            target.Message = source.Message;
        }

        private static void CopyCommandAck(CommandAckRow source, CommandAckRow target)
        {
            target.CommandId = source.CommandId;
            target.Time = source.Time;
            target.Platform = source.Platform;
            target.Action = source.Action;
            target.AccountID = source.AccountID;
            target.Status = source.Status;
            target.Message = source.Message;
        }

        /// <summary>
        /// Only a case-insensitive match of the second platform's name yields that platform; any
        /// other text, including empty, maps to NT8.
        /// </summary>
        private static ControlPlatform ParsePlatform(string platform)
        {
            return string.Equals(platform, "Quantower", StringComparison.OrdinalIgnoreCase)
                ? ControlPlatform.Quantower
                : ControlPlatform.NT8;
        }

        /// <summary>
        /// Keeps only mismatch-coded alerts, converts each, then keeps the first row per platform,
        /// account and instrument key, in the order alerts arrive. Rows are then sorted by Time
        /// descending with ordinal string comparison, so the order follows the text of Time.
        /// </summary>
        private static IReadOnlyList<MismatchRow> BuildMismatchRows(IEnumerable<AlertRow> alerts)
        {
            return alerts
                .Where(IsMismatchAlert)
                .Select(ToMismatchRow)
                .GroupBy(row => $"{row.Platform}|{row.AccountID}|{row.Instrument}", StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .OrderByDescending(row => row.Time, StringComparer.Ordinal)
                .ToList();
        }

        /// <summary>
        /// A null alert is treated as not a mismatch; the three codes are compared ignoring case.
        /// </summary>
        private static bool IsMismatchAlert(AlertRow alert)
        {
            if (alert is null) return false;
            return string.Equals(alert.Code, "PENDING_MISMATCH_DECISION", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(alert.Code, "POSITION_MISMATCH", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(alert.Code, "RECONCILE_DELTA_TOO_LARGE", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads numbers from the alert message by key with fallbacks: leader, then target; actual,
        /// then follower. If no delta is given but both sides are, delta is leader minus follower.
        /// Example: "leader=3 actual=1" gives 3, 1 and delta 2. Any value still missing becomes 0.
        /// </summary>
        private static MismatchRow ToMismatchRow(AlertRow alert)
        {
            double? leaderTarget = ExtractNumber(alert.Message ?? "", "leader");
            if (!leaderTarget.HasValue)
            {
                leaderTarget = ExtractNumber(alert.Message ?? "", "target");
            }

            double? followerActual = ExtractNumber(alert.Message ?? "", "actual");
            if (!followerActual.HasValue)
            {
                followerActual = ExtractNumber(alert.Message ?? "", "follower");
            }

            double? delta = ExtractNumber(alert.Message ?? "", "delta");
            if (!delta.HasValue && leaderTarget.HasValue && followerActual.HasValue)
            {
                delta = leaderTarget.Value - followerActual.Value;
            }

            return new MismatchRow
            {
                Time = alert.Time,
                Platform = NormalizePlatform(alert.Source),
                AccountID = alert.AccountID,
                Instrument = alert.Instrument,
                Code = alert.Code,
                LeaderTarget = leaderTarget ?? 0,
                FollowerActual = followerActual ?? 0,
                Delta = delta ?? 0,
                Message = alert.Message
            };
        }

        /// <summary>
        /// Source text other than the second platform's name, including null, is labelled "NT8",
        /// matching ParsePlatform's default.
        /// </summary>
        private static string NormalizePlatform(string source)
        {
            return string.Equals(source, "Quantower", StringComparison.OrdinalIgnoreCase)
                ? "Quantower"
                : "NT8";
        }

        /// <summary>
        /// Finds the first "key = number" with the key at a word boundary, ignoring case and spaces
        /// around the equals sign. A comma decimal is turned into a point before parsing with the
        /// invariant culture, so "delta=-1,5" gives -1.5. "leaderTarget=2" does not match key
        /// "leader", because an equals sign must follow the key. A blank message, no match or a
        /// failed parse returns null.
        /// </summary>
        private static double? ExtractNumber(string message, string key)
        {
            if (string.IsNullOrWhiteSpace(message) || string.IsNullOrWhiteSpace(key)) return null;

            var match = Regex.Match(
                message,
                @"\b" + Regex.Escape(key) + @"\s*=\s*(?<value>[-+]?\d+(?:[.,]\d+)?)",
                RegexOptions.IgnoreCase);
            if (!match.Success) return null;

            return double.TryParse(match.Groups["value"].Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed)
                ? parsed
                : null;
        }
    }
}
