using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Dispatching;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.Shared;

namespace SelriZo.App.ViewModels;

public partial class SettingsViewModel : ObservableObject, IDisposable
{
    private readonly ConfigService? _configService;
    private readonly CommandService? _commandService;
    private readonly StatusService? _statusService;
    private readonly DispatcherQueue? _dispatcherQueue;
    private bool _subscribed;

    public void Dispose()
    {
        Detach();
    }

    public void Detach()
    {
        if (_statusService != null && _subscribed)
        {
            _statusService.OnStatusUpdated -= OnStatusUpdated;
            _subscribed = false;
        }
    }

    public void Attach()
    {
        if (_statusService != null && !_subscribed)
        {
            _statusService.OnStatusUpdated += OnStatusUpdated;
            _subscribed = true;
        }
    }

    public event Action<bool, string>? SaveCompleted;

    [ObservableProperty] private Nt8ConfigFile? _nt8Config;
    [ObservableProperty] private QuantowerConfigFile? _quantowerConfig;
    [ObservableProperty] private SymbolMapConfigFile? _symbolMapConfig;

    /// <summary>
    /// Description of any configuration file that could not be read when this page was opened. Saving is refused while
    /// this is non-empty so a file that could not even be read is never overwritten with defaults, and the reason is
    /// shown inline instead of in a dialog.
    /// </summary>
    public string ConfigLoadError { get; private set; } = "";

    // The app's own setting, independent of the bridge configuration files.
    public bool CheckForUpdatesOnStartup
    {
        get => AppServices.AppSettingsService.CheckForUpdatesOnStartup;
        set
        {
            if (AppServices.AppSettingsService.CheckForUpdatesOnStartup == value)
            {
                return;
            }

            AppServices.AppSettingsService.SetCheckForUpdatesOnStartup(value);
            OnPropertyChanged();
        }
    }

    // Properties bridging to both platform config files
    public bool OptimizeMiniMicroContracts
    {
        get => Nt8Config?.OptimizeMiniMicroContracts ?? true;
        set
        {
            // One toggle for both platforms, so the two files never get out of step with each other.
            if (Nt8Config != null)
            {
                Nt8Config.OptimizeMiniMicroContracts = value;
            }
            if (QuantowerConfig != null)
            {
                QuantowerConfig.OptimizeMiniMicroContracts = value;
            }
            OnPropertyChanged();
        }
    }

    // What a follower still holding a position for a FLAT leader should do once the grace window runs out - flatten
    // it now (on, the default) or leave it alone and wait (off). The grace window itself is its own setting, below.
    public bool CleanupFollowersWhenLeaderFlat
    {
        get => Nt8Config?.CleanupFollowersWhenLeaderFlat ?? true;
        set
        {
            // One behaviour for both platforms - the same single toggle as the other settings here.
            if (Nt8Config != null)
            {
                Nt8Config.CleanupFollowersWhenLeaderFlat = value;
            }
            if (QuantowerConfig != null)
            {
                QuantowerConfig.CleanupFollowersWhenLeaderFlat = value;
            }
            OnPropertyChanged();
        }
    }

    // Grace window in milliseconds before a follower of a flat leader is cleaned up.
    public int LeaderFlatCleanupGraceMs
    {
        get => Nt8Config?.LeaderFlatCleanupGraceMs ?? 5000;
        set
        {
            // One window for both platforms.
            if (Nt8Config != null)
            {
                Nt8Config.LeaderFlatCleanupGraceMs = value;
            }
            if (QuantowerConfig != null)
            {
                QuantowerConfig.LeaderFlatCleanupGraceMs = value;
            }
            OnPropertyChanged();
        }
    }

    public int LeaderPlatformIndex
    {
        get => Nt8Config?.LeaderPlatform == BridgeLeaderPlatform.Quantower ? 1 : 0;
        set
        {
            if (value == LeaderPlatformIndex)
            {
                return;
            }

            var newLeader = value == 1 ? BridgeLeaderPlatform.Quantower : BridgeLeaderPlatform.NT8;
            if (Nt8Config != null)
            {
                Nt8Config.LeaderPlatform = newLeader;
            }
            if (QuantowerConfig != null)
            {
                QuantowerConfig.LeaderPlatform = newLeader;
            }
            OnPropertyChanged();

            // The leader account list is per platform, so switching platform means the options have to be rebuilt
            // from a different data source - otherwise the combo could offer an account left over from the platform
            // it is no longer looking at.
            RefreshLeaderAccountsCore();
        }
    }

    public string LeaderAccount
    {
        get => Nt8Config?.LeaderAccount ?? "";
        set
        {
            value ??= "";
            if (string.Equals(value, LeaderAccount, StringComparison.Ordinal))
            {
                return;
            }

            // One account for all processes - the leader and the followers must agree on it.
            if (Nt8Config != null)
            {
                Nt8Config.LeaderAccount = value;
            }
            if (QuantowerConfig != null)
            {
                QuantowerConfig.LeaderAccount = value;
            }
            OnPropertyChanged();
        }
    }

    public string DisplayCurrency
    {
        get => Nt8Config?.DisplayCurrency ?? "$";
        set
        {
            value ??= "$";
            if (string.Equals(value, DisplayCurrency, StringComparison.Ordinal))
            {
                return;
            }

            // One currency for all processes, same single-source rule as LeaderAccount above.
            if (Nt8Config != null)
            {
                Nt8Config.DisplayCurrency = value;
            }
            if (QuantowerConfig != null)
            {
                QuantowerConfig.DisplayCurrency = value;
            }
            OnPropertyChanged();
        }
    }

    public string AppTheme
    {
        get => AppServices.AppSettingsService.CurrentTheme;
        set
        {
            AppServices.AppSettingsService.SetTheme(value);
            OnPropertyChanged();
        }
    }

    public ObservableCollection<Nt8FollowerConfigRow> Nt8Followers { get; } = new();
    public ObservableCollection<QuantowerFollowerConfigRow> QuantowerFollowers { get; } = new();
    public ObservableCollection<SymbolMapRow> SymbolMaps { get; } = new();
    public ObservableCollection<string> LeaderAccountOptions { get; } = new();
    public ObservableCollection<string> Nt8AccountOptions { get; } = new();
    public ObservableCollection<string> QuantowerAccountOptions { get; } = new();
    public ObservableCollection<string> AppThemeOptions { get; } = new() { "System", "Dark", "Light" };

    public SettingsViewModel()
    {
    }

    public SettingsViewModel(ConfigService configService, CommandService commandService)
    {
        _configService = configService;
        _commandService = commandService;
        // No status service or dispatcher queue here: the account option lists simply stay empty.
        LoadConfigs();
    }

    public SettingsViewModel(ConfigService configService, CommandService commandService, StatusService statusService, DispatcherQueue dispatcherQueue)
    {
        _configService = configService;
        _commandService = commandService;
        _statusService = statusService;
        _dispatcherQueue = dispatcherQueue;
        _statusService.OnStatusUpdated += OnStatusUpdated;
        _subscribed = true;
        LoadConfigs();
    }

    [RelayCommand]
    private void LoadConfigs()
    {
        if (_configService == null) return;

        // Collect any load problems rather than showing a dialog here: this method runs from the constructor.
        // They are surfaced inline via ConfigLoadError.
        var loadProblems = new List<string>();
        if (!_configService.TryLoadNt8Config(out var loadedNt8, out var nt8LoadError))
        {
            loadProblems.Add(nt8LoadError);
        }

        if (!_configService.TryLoadQuantowerConfig(out var loadedQuantower, out var quantowerLoadError))
        {
            loadProblems.Add(quantowerLoadError);
        }

        if (!_configService.TryLoadSymbolMap(out var loadedSymbolMap, out var symbolMapLoadError))
        {
            loadProblems.Add(symbolMapLoadError);
        }

        ConfigLoadError = string.Join(Environment.NewLine, loadProblems);

        Nt8Config = loadedNt8;
        QuantowerConfig = loadedQuantower;
        SymbolMapConfig = loadedSymbolMap;
        IxlaNia.Converters.Formatters.CurrencySymbol = Nt8Config?.DisplayCurrency ?? "$";

        Nt8Followers.Clear();
        if (Nt8Config != null)
        {
            foreach (var f in Nt8Config.Followers)
            {
                Nt8Followers.Add(f);
            }
        }

        QuantowerFollowers.Clear();
        if (QuantowerConfig != null)
        {
            foreach (var f in QuantowerConfig.Followers)
            {
                QuantowerFollowers.Add(f);
            }
        }

        SymbolMaps.Clear();
        if (SymbolMapConfig?.Mappings != null)
        {
            foreach (var m in SymbolMapConfig.Mappings)
            {
                SymbolMaps.Add(m);
            }
        }

        // Ensure bits properties propagate
        OnPropertyChanged(nameof(OptimizeMiniMicroContracts));
        OnPropertyChanged(nameof(CleanupFollowersWhenLeaderFlat));
        OnPropertyChanged(nameof(LeaderFlatCleanupGraceMs));
        OnPropertyChanged(nameof(LeaderPlatformIndex));
        OnPropertyChanged(nameof(LeaderAccount));
        OnPropertyChanged(nameof(DisplayCurrency));
        OnPropertyChanged(nameof(AppTheme));

        RefreshLeaderAccountsCore();
    }

    [RelayCommand]
    private void RefreshLeaderAccounts()
    {
        RefreshLeaderAccountsCore();
    }

    private void RefreshLeaderAccountsCore()
    {
        // The option collections are bound to the UI, so they are only touched on the UI thread. Each list is rebuilt
        // from a fresh snapshot of account IDs, and only when the set of distinct IDs has actually changed, so the
        // bound selection is not re-evaluated needlessly.
        if (_dispatcherQueue is { HasThreadAccess: false })
        {
            _dispatcherQueue.TryEnqueue(RefreshLeaderAccountsCore);
            return;
        }

        var currentLeader = LeaderAccount;

        // The leader account list comes only from the platform the leader actually runs on.
        var accounts = (LeaderPlatformIndex == 1
                ? _statusService?.QuantowerStatus.Accounts
                : _statusService?.Nt8Status.Accounts)
            ?? Enumerable.Empty<AccountRow>();
        var leaderSnapshot = accounts
            .Select(account => account.AccountID)
            .Where(accountId => !string.IsNullOrWhiteSpace(accountId))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(accountId => accountId, StringComparer.OrdinalIgnoreCase)
            .ToList();

        if (!string.IsNullOrWhiteSpace(currentLeader) && !leaderSnapshot.Contains(currentLeader, StringComparer.OrdinalIgnoreCase))
        {
            leaderSnapshot.Insert(0, currentLeader);
        }

        if (LeaderAccountOptions.Count != leaderSnapshot.Count ||
            !LeaderAccountOptions.Zip(leaderSnapshot, (existing, next) => string.Equals(existing, next, StringComparison.OrdinalIgnoreCase)).All(matches => matches))
        {
            LeaderAccountOptions.Clear();
            foreach (var accountId in leaderSnapshot)
            {
                LeaderAccountOptions.Add(accountId);
            }
        }

        accounts = _statusService?.Nt8Status.Accounts ?? Enumerable.Empty<AccountRow>();
        var nt8Snapshot = accounts
            .Select(account => account.AccountID)
            .Where(accountId => !string.IsNullOrWhiteSpace(accountId))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(accountId => accountId, StringComparer.OrdinalIgnoreCase)
            .ToList();

        if (Nt8AccountOptions.Count != nt8Snapshot.Count ||
            !Nt8AccountOptions.Zip(nt8Snapshot, (existing, next) => string.Equals(existing, next, StringComparison.OrdinalIgnoreCase)).All(matches => matches))
        {
            Nt8AccountOptions.Clear();
            foreach (var accountId in nt8Snapshot)
            {
                Nt8AccountOptions.Add(accountId);
            }
        }

        accounts = _statusService?.QuantowerStatus.Accounts ?? Enumerable.Empty<AccountRow>();
        var quantowerSnapshot = accounts
            .Select(account => account.AccountID)
            .Where(accountId => !string.IsNullOrWhiteSpace(accountId))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(accountId => accountId, StringComparer.OrdinalIgnoreCase)
            .ToList();

        if (QuantowerAccountOptions.Count != quantowerSnapshot.Count ||
            !QuantowerAccountOptions.Zip(quantowerSnapshot, (existing, next) => string.Equals(existing, next, StringComparison.OrdinalIgnoreCase)).All(matches => matches))
        {
            QuantowerAccountOptions.Clear();
            foreach (var accountId in quantowerSnapshot)
            {
                QuantowerAccountOptions.Add(accountId);
            }
        }
    }

    [RelayCommand]
    private void SaveConfigs()
    {
        if (_configService == null || Nt8Config == null || QuantowerConfig == null || SymbolMapConfig == null) return;

        // A file that could not be read when this page opened means the rows below are defaults rather than the user's
        // real settings - saving now would write those defaults straight over the real file. Refuse outright and say why.
        if (!string.IsNullOrEmpty(ConfigLoadError))
        {
            SaveCompleted?.Invoke(false, "Settings were NOT saved." + Environment.NewLine + Environment.NewLine +
                "A configuration file could not be read when this page was opened, so the values shown here are defaults, not your real settings:" + Environment.NewLine +
                ConfigLoadError + Environment.NewLine + Environment.NewLine +
                "Saving now would overwrite your real settings. Fix or restore the file (SelriZo 'config' folder), then leave and re-open the Settings page.");
            return;
        }

        Nt8Config.Followers.Clear();
        foreach (var f in Nt8Followers)
        {
            Nt8Config.Followers.Add(f);
        }

        QuantowerConfig.Followers.Clear();
        foreach (var f in QuantowerFollowers)
        {
            QuantowerConfig.Followers.Add(f);
        }

        SymbolMapConfig.Mappings.Clear();
        foreach (var m in SymbolMaps)
        {
            SymbolMapConfig.Mappings.Add(m);
        }

        // Settings can be edited at any time, not just at startup, so they are validated here and any automatic
        // correction is reported back to the user instead of being silently written to disk.
        var validation = ConfigValidator.ValidateAndSanitize(Nt8Config, QuantowerConfig);
        if (!validation.IsValid)
        {
            // No file written at all - the page keeps what the user already typed.
            SaveCompleted?.Invoke(false, validation.BuildMessage());
            return;
        }

        // Report exactly which files could not be written, rather than one success/failure for the whole save.
        var saveFailures = new List<string>();
        if (!_configService.SaveNt8Config(Nt8Config))
        {
            saveFailures.Add("NT8 configuration");
        }

        if (!_configService.SaveQuantowerConfig(QuantowerConfig))
        {
            saveFailures.Add("Quantower configuration");
        }

        if (!_configService.SaveSymbolMap(SymbolMapConfig))
        {
            saveFailures.Add("symbol map");
        }

        IxlaNia.Converters.Formatters.CurrencySymbol = Nt8Config.DisplayCurrency ?? "$";

        // Ask the running processes to reload their configuration, even when a write above failed - the settings
        // that did write successfully still need loading.
        _commandService?.SendCommand(ControlCommandAction.ReloadConfig, ControlPlatform.All, "", "Control Center");

        // The save result only tells the user whether the files themselves were written.
        if (saveFailures.Count > 0)
        {
            SaveCompleted?.Invoke(false,
                "Could not write: " + string.Join(", ", saveFailures) + "." + Environment.NewLine +
                "Those settings were NOT saved (the file may be locked by another program). See the Control Center log for details and try again.");
            return;
        }

        SaveCompleted?.Invoke(true, validation.Corrections.Count > 0 ? validation.BuildMessage() : string.Empty);
    }

    [RelayCommand]
    private void AddNt8Follower() => Nt8Followers.Add(new Nt8FollowerConfigRow { AccountID = "NewAccount", Enabled = true });

    // Offers every account seen in the platform's status but not already listed here. Imported accounts are
    // deliberately added disabled (unlike AddNt8Follower above), so the user reviews their settings and enables them
    // explicitly rather than having them start executing on import.
    [RelayCommand]
    private void ImportNt8Followers()
    {
        if (_statusService == null) return;
        var existing = Nt8Followers
            .Select(f => f.AccountID)
            .Where(id => !string.IsNullOrWhiteSpace(id))
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        var candidates = _statusService.Nt8Status.Accounts
            .Select(a => a.AccountID)
            .Where(id => !string.IsNullOrWhiteSpace(id) && !existing.Contains(id)) // empty account IDs are skipped
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(id => id, StringComparer.OrdinalIgnoreCase)
            .ToList();

        foreach (var id in candidates)
        {
            Nt8Followers.Add(new Nt8FollowerConfigRow { AccountID = id, Enabled = false });
        }
    }

    [RelayCommand]
    private void AddQuantowerFollower() => QuantowerFollowers.Add(new QuantowerFollowerConfigRow { AccountID = "NewAccount", Enabled = true });

    // Same behaviour, same disabled-by-default decision, as ImportNt8Followers above.
    [RelayCommand]
    private void ImportQuantowerFollowers()
    {
        if (_statusService == null) return;
        var existing = QuantowerFollowers
            .Select(f => f.AccountID)
            .Where(id => !string.IsNullOrWhiteSpace(id))
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        var candidates = _statusService.QuantowerStatus.Accounts
            .Select(a => a.AccountID)
            .Where(id => !string.IsNullOrWhiteSpace(id) && !existing.Contains(id)) // see ImportNt8Followers' same filter
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(id => id, StringComparer.OrdinalIgnoreCase)
            .ToList();

        foreach (var id in candidates)
        {
            QuantowerFollowers.Add(new QuantowerFollowerConfigRow { AccountID = id, Enabled = false });
        }
    }

    [RelayCommand]
    private void RemoveNt8Follower(Nt8FollowerConfigRow row) { if (row != null) Nt8Followers.Remove(row); }

    [RelayCommand]
    private void RemoveQuantowerFollower(QuantowerFollowerConfigRow row) { if (row != null) QuantowerFollowers.Remove(row); }

    [RelayCommand]
    private void AddSymbolMap() => SymbolMaps.Add(new SymbolMapRow { FromPlatform = "Quantower", ToPlatform = "NT8", FromConnection = "CQG", From = "ENQ", To = "NQ" });

    [RelayCommand]
    private void RemoveSymbolMap(SymbolMapRow row) { if (row != null) SymbolMaps.Remove(row); }

    [RelayCommand]
    private void UnlockNt8Follower(Nt8FollowerConfigRow row)
    {
        if (row == null) return;
        _commandService?.SendCommand(ControlCommandAction.UnlockAccount, ControlPlatform.NT8, row.AccountID, "User unlocked account from Settings.");
    }

    [RelayCommand]
    private void UnlockQuantowerFollower(QuantowerFollowerConfigRow row)
    {
        if (row == null) return;
        _commandService?.SendCommand(ControlCommandAction.UnlockAccount, ControlPlatform.Quantower, row.AccountID, "User unlocked account from Settings.");
    }

    // OnStatusUpdated may fire from a background thread - RefreshLeaderAccountsCore itself enqueues back onto the
    // UI thread before touching any of the bound collections.
    private void OnStatusUpdated() => RefreshLeaderAccountsCore();
}
