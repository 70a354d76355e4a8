/*
 * Code-behind for a settings page. It builds a view model from shared application services and the
 * dispatcher queue of the thread that constructs the page, attaches it on every Loaded and
 * detaches it on every Unloaded. On load it can show a one-time dialog if the view model reports a
 * configuration read error, and it shows a dialog for save results that need one. Buttons inside
 * templated rows pass their bound row to the matching view-model command, and combo boxes push
 * their selection into view-model properties. The theme is stored separately through the app
 * settings service and takes effect after a restart; help buttons look up text by their Tag.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.App.ViewModels;
using Windows.System;

namespace IxlaNia.Pages;

public sealed partial class SettingsPage : Page
{
    /// <summary>
    /// Field initializers run before the constructor body, so the dispatcher queue captured here
    /// belongs to the thread creating the page, and the view model exists before
    /// InitializeComponent wires any bindings to it.
    /// </summary>
    public SettingsViewModel ViewModel { get; } = new(
        AppServices.ConfigService,
        AppServices.CommandService,
        AppServices.StatusService,
        Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread());
    /// <summary>
    /// Stays false until the constructor has seeded the theme picker, so any SelectionChanged
    /// raised by that programmatic assignment is ignored and does not replace the current-theme
    /// text with the pending message.
    /// </summary>
    private bool _themePickerReady;
    /// <summary>
    /// Loaded can fire more than once for the same page instance, so this flag limits the
    /// configuration error dialog to one showing per instance.
    /// </summary>
    private bool _loadErrorShown;

    public SettingsPage()
    {
        InitializeComponent();
        // Subscribed in the constructor rather than in Loaded, so the handler is added exactly
        // once per instance regardless of how often the page is loaded.
        ViewModel.SaveCompleted += OnSaveCompleted;
        Loaded += SettingsPage_Loaded;
        Unloaded += SettingsPage_Unloaded;
        // Seeds the picker from the stored theme; if this raises SelectionChanged, the handler
        // returns early because _themePickerReady is still false at this point.
        AppThemeComboBox.SelectedValue = AppServices.AppSettingsService.CurrentTheme;
        AppThemePendingText.Text = $"Current theme: {AppServices.AppSettingsService.CurrentTheme}.";
        // Set only after the initial value and text are in place, so from here on only user
        // selection changes update the pending hint.
        _themePickerReady = true;
    }

    private async void SettingsPage_Loaded(object sender, RoutedEventArgs e)
    {
        // Attach runs on every Loaded and is balanced by Detach in the Unloaded handler, so
        // repeated navigation to the same instance keeps them paired.
        ViewModel.Attach();
        // ConfigLoadError is read after Attach has run; a null or empty value means there is
        // nothing to report.
        if (!_loadErrorShown && !string.IsNullOrEmpty(ViewModel.ConfigLoadError))
        {
            // The flag is set before the await, so a Loaded that fires again while the dialog is
            // still open sees it as already shown and does not queue a second dialog.
            _loadErrorShown = true;
            await ShowTextDialogAsync(
                "Configuration could not be read",
                "A configuration file could not be read:" + System.Environment.NewLine +
                ViewModel.ConfigLoadError + System.Environment.NewLine + System.Environment.NewLine +
                "The values shown on this page are defaults, NOT your real settings. Saving is blocked " +
                "so the real file is not overwritten. Fix or restore the file in the SelriZo " +
                "'config' folder, then leave and re-open this page.");
        }
    }

    private void SettingsPage_Unloaded(object sender, RoutedEventArgs e)
    {
        ViewModel.Detach();
    }

    /// <summary>
    /// Only a success with an empty message stays silent. Any failure, or a success that carries
    /// text, opens a dialog whose title follows the outcome. For example (true, "") returns at
    /// once, (true, "Saved with warnings") shows "Settings saved", and (false, "") shows "Settings
    /// not saved" with an empty body.
    /// </summary>
    private async void OnSaveCompleted(bool succeeded, string message)
    {
        if (succeeded && string.IsNullOrEmpty(message))
        {
            return; // silent success
        }

        await ShowTextDialogAsync(succeeded ? "Settings saved" : "Settings not saved", message);
    }

    /// <summary>
    /// Shared by the load-error and save-result paths, both reached from async void handlers. Any
    /// exception from building or showing the dialog, such as another ContentDialog already being
    /// open, is logged here instead of escaping into those handlers.
    /// </summary>
    private async Task ShowTextDialogAsync(string title, string message)
    {
        try
        {
            // WinUI dialogs need XamlRoot to know where to appear. The ScrollViewer keeps long
            // messages reachable, MaxWidth 560 forces wrapping, and selectable text lets the user
            // copy a file path or error detail.
            var dialog = new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = title,
                Content = new ScrollViewer
                {
                    Content = new TextBlock
                    {
                        Text = message,
                        TextWrapping = TextWrapping.Wrap,
                        IsTextSelectionEnabled = true,
                        MaxWidth = 560
                    }
                },
                CloseButtonText = "OK"
            };
            await dialog.ShowAsync();
        }
        catch (System.Exception ex)
        {
            // The message body is written to the log as well, so its content is not lost when the
            // dialog cannot be shown.
            AppLog.Write($"Settings dialog could not be shown ({title}): {ex.Message} | {message}");
        }
    }

    /// <summary>
    /// Row buttons live in item templates, so their DataContext is the bound row. The type test
    /// passes only rows of the expected kind to the command; any other sender or context makes the
    /// click do nothing. The four handlers below follow the same pattern.
    /// </summary>
    private void RemoveNt8Follower_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button button && button.DataContext is Nt8FollowerConfigRow row)
        {
            ViewModel.RemoveNt8FollowerCommand.Execute(row);
        }
    }

    private void RemoveQuantowerFollower_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button button && button.DataContext is QuantowerFollowerConfigRow row)
        {
            ViewModel.RemoveQuantowerFollowerCommand.Execute(row);
        }
    }

    private void RemoveSymbolMap_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button button && button.DataContext is SymbolMapRow row)
        {
            ViewModel.RemoveSymbolMapCommand.Execute(row);
        }
    }

    private void UnlockNt8Follower_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button button && button.DataContext is Nt8FollowerConfigRow row)
        {
            ViewModel.UnlockNt8FollowerCommand.Execute(row);
        }
    }

    private void UnlockQuantowerFollower_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button button && button.DataContext is QuantowerFollowerConfigRow row)
        {
            ViewModel.UnlockQuantowerFollowerCommand.Execute(row);
        }
    }
    /// <summary>
    /// SelectedIndex is -1 when the selection is cleared, for example while items are being
    /// replaced; such changes are skipped, so the view model keeps its last platform index.
    /// </summary>
    private void LeaderPlatform_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is ComboBox combo && combo.SelectedIndex >= 0)
        {
            ViewModel.LeaderPlatformIndex = combo.SelectedIndex;
        }
    }

    /// <summary>
    /// Only string items are accepted; a cleared selection (null) leaves LeaderAccount unchanged
    /// rather than blanking it.
    /// </summary>
    private void LeaderAccount_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is ComboBox combo && combo.SelectedItem is string account)
        {
            ViewModel.LeaderAccount = account;
        }
    }

    /// <summary>
    /// Changing the picker only updates the hint text; nothing is stored until Save Theme is
    /// clicked.
    /// </summary>
    private void AppThemeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!_themePickerReady)
        {
            return;
        }

        // The message says a restart is needed because this page stores the theme but never
        // applies it to the running window.
        AppThemePendingText.Text = "Theme selection is pending. Click Save Theme, then restart Control Center to apply it.";
    }

    private void SaveTheme_Click(object sender, RoutedEventArgs e)
    {
        // With no selection, SelectedValue is null and null is passed to SetTheme; its boolean
        // result alone decides which message appears.
        var theme = AppThemeComboBox.SelectedValue?.ToString();
        // On success the text reports CurrentTheme as read back from the service, not the combo
        // box value, so it shows what the service actually holds.
        AppThemePendingText.Text = AppServices.AppSettingsService.SetTheme(theme)
            ? $"Theme saved: {AppServices.AppSettingsService.CurrentTheme}. Restart Control Center to apply it."
            : "Theme could not be saved. See the logs.";
    }


    /// <summary>
    /// Does nothing if the sender is not a Button.
    /// </summary>
    private async void CheckForUpdates_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button btn)
        {
            // The button stays disabled while the check runs, so repeated clicks cannot start
            // overlapping checks.
            btn.IsEnabled = false;
            try
            {
                // The page's XamlRoot is passed to the update service together with the flag
                // argument.
                await AppServices.UpdateService.CheckForUpdatesAsync(this.XamlRoot, true);
            }
            finally
            {
                // Re-enabling in finally restores the button even when the check throws; the
                // exception still leaves this async void handler afterwards.
                btn.IsEnabled = true;
            }
        }
    }

    private async void ShowHelp_Click(object sender, RoutedEventArgs e)
    {
        // The help topic key comes from the button's Tag; a non-button sender or a missing or
        // non-string Tag returns without showing anything.
        if (sender is not Button btn || btn.Tag is not string topic) return;

        var (title, content) = GetHelpContent(topic);
        // Built like the text dialog above but narrower (MaxWidth 400) and with a "Got it" close
        // button; this path has no try/catch around ShowAsync.
        var dialog = new ContentDialog
        {
            Title = title,
            Content = new ScrollViewer
            {
                Content = new TextBlock
                {
                    Text = content,
                    TextWrapping = TextWrapping.Wrap,
                    IsTextSelectionEnabled = true,
                    MaxWidth = 400
                }
            },
            CloseButtonText = "Got it",
            XamlRoot = this.XamlRoot
        };
        await dialog.ShowAsync();
    }

    /// <summary>
    /// Maps a Tag value to a title and body. Matching is an exact, case-sensitive string
    /// comparison, so "Multiplier" returns the multiplier help while "multiplier" or an unknown key
    /// falls through to the generic entry that points to the Help page. The bodies document runtime
    /// rules this page only displays, such as 0 disabling a limit and exits never being blocked.
    /// </summary>
    private static (string title, string content) GetHelpContent(string topic) => topic switch
    {
        "LeaderPlatform" => (
            "Leader Platform",
            "The source platform that sends copied orders. Choose NinjaTrader 8 when NT8 is the master, or Quantower when Quantower is the master."),
        "LeaderAccount" => (
            "Leader Account",
            "The source account copied from. The list is loaded from connected runtimes. If the account is missing, start the runtime and click Refresh Accounts, then Save Configurations."),
        "PlatformEnabled" => (
            "Platform Copier Enabled",
            "Master switch for this platform runtime. When off, this runtime does not copy new orders for its follower accounts. Emergency cancel and flatten commands can still be used."),
        "ImportConnected" => (
            "Import Connected Accounts",
            "Automatically scans the connected platform runtime (NinjaTrader 8 or Quantower) and adds all active accounts that are not already in your follower list. They are added as disabled with a 1.0 multiplier so you can configure them before enabling copy trading."),
        "AccountID" => (
            "Account ID",
            "Follower account id/name exactly as detected from the trading platform. This must match the platform account identifier."),
        "Multiplier" => (
            "Multiplier",
            "Trade size multiplier. 1 copies the same size, 2 doubles, 0.5 halves, and 0.3 copies 30 percent. Fractional contract counts are floored after scaling."),
        "DailyMaxLoss" => (
            "Daily Max Loss",
            "Positive currency amount. Example: 300 locks the account when daily risk PnL reaches -300 or worse, including open/unrealized PnL. The runtime checks risk about every 250 ms, but platform account values and fills can still lag or jump, so set this around 5% inside the real max loss boundary. 0 disables this rule."),
        "DailyProfitTarget" => (
            "Daily Profit Target",
            "Positive currency target. When daily risk PnL reaches this value, including open/unrealized PnL, the configured hard-limit action applies and copying is disabled. The runtime checks risk about every 250 ms, but fast moves can overshoot, so set this around 5% below the real profit target if the exact boundary matters. 0 disables this rule."),
        "TrailingDrawdownLimit" => (
            "Daily Trailing Drawdown Limit",
            "Daily drawdown distance from the account high watermark. The floor equals today's high watermark minus this value. If live net liquidation reaches the floor, Hard Limit Action applies. The runtime checks about every 250 ms, but fast moves can overshoot, so set this around 5% inside the real daily drawdown boundary. 0 disables this rule."),
        "AccountBalanceFloor" => (
            "Min Net Liq Floor",
            "Absolute account Net Liquidation floor. The runtime compares live Net Liquidation, including open PnL, about every 250 ms. Example: account is 48300 and floor is 48102; if Net Liquidation reaches 48102 or lower, Hard Limit Action applies. Set it around 5% above the real do-not-cross floor to allow for platform/fill latency. 0 disables this rule."),
        "RiskWarningBuffer" => (
            "Risk Warning Buffer",
            "Currency distance before daily loss or trailing drawdown breach. If non-zero, the account can warn or disable before the hard limit is hit."),
        "ContractLimit" => (
            "Contract Limit",
            "Live hard exposure cap in mini-equivalent contracts. 1 mini = 10 micros = 1.0. Five micros = 0.5. New entry/increase orders are capped or blocked before they can exceed this limit; protective exit orders are not blocked by it."),
        "MaxOpenPositions" => (
            "Max Open Positions",
            "Maximum number of instruments that may be open at the same time. 0 disables this personal cap."),
        "NearLimitAction" => (
            "Near Limit Action",
            "Action when the account enters the warning zone before a hard breach. WarnOnly alerts only. DisableOnly blocks new copied submits. CancelOrders also cancels working orders. FlattenAndDisable cancels and closes positions."),
        "HardLimitAction" => (
            "Hard Limit Action",
            "Action after a hard limit is breached or a copied submit would breach it. Recommended default is FlattenAndDisable for prop firm safety."),
        "UnlockAccount" => (
            "Unlock Account",
            "Removes the local account lock after you review the reason. If the account was locked by a RISK limit (daily loss, drawdown, floor, profit target, contract/position limit), Unlock is a manual OVERRIDE: automatic risk protection for that account stays OFF until the next daily reset (Daily Risk Reset Time, New York time) and an alert RISK_OVERRIDE_ACTIVE is shown. If it was locked for another reason (a failed order, a news window), Unlock only restores copying and protection stays on. A locked account still follows the leader's exits and stop/target moves; it never opens or increases a position."),
        "EmergencySlEnabled" => (
            "Emergency SL Enabled",
            "Backup-only protective stop for orphan/unprotected positions. It should not replace normal copied SL/TP brackets, and the runtime waits briefly so copied brackets can arrive first."),
        "EmergencyRiskValue" => (
            "Emergency SL Risk $",
            "Optional risk-based stop distance. Formula: ticks = Risk $ / (position quantity * symbol tick value). Set to 0 if you want to use Emergency SL Ticks exactly."),
        "EmergencySlTicks" => (
            "Emergency SL Ticks",
            "Fallback stop distance in ticks. Used when Emergency SL Risk $ is 0 or the runtime cannot read the symbol tick value from the platform."),
        "RequireManualApprovalForMismatches" => (
            "Manual Mismatch Approval",
            "When on, position mismatches create a pending decision in Dashboard and the runtime does not send an automatic market sync. Use Sync follower, Ignore, or Flatten account. When off, the runtime can auto-reconcile after its grace period."),
        "MaxDailyTrades" => (
            "Max Daily Trades",
            "Maximum number of entry trades allowed on the follower account for the current trading day. A trade is counted when the account goes from flat (no position) to having an active position. Once reached, new copy entries are blocked. Set to 0 to disable."),
        "TimeLockEnabled" => (
            "Time-Lock Enabled",
            "Enable to restrict copying entries to a specific time window. Start and End times are evaluated in New York (Eastern) time. Protective exit orders are never blocked by this rule."),
        "FridayAutoFlatten" => (
            "Friday Auto-Flatten",
            "When enabled, the runtime will automatically flatten all positions and cancel working orders on the follower account on Fridays at the configured New York (Eastern) time. Copying will be disabled until the next trading session resets the risk period."),
        "NewsFilterEnabled" => (
            "News Filter Enabled",
            "When enabled, copying entry orders is blocked during a buffer window around high-impact economic news releases. Exit/flatten orders are never blocked."),
        "NewsFilterBufferMin" => (
            "News Buffer Minutes",
            "The buffer time in minutes around the scheduled news release. Copying is blocked from scheduled time minus buffer minutes, until scheduled time plus buffer minutes."),
        "NewsFilterFlattenBefore" => (
            "Auto-Flatten Before News",
            "When enabled, any active positions on the follower account will be automatically closed (flattened) and copying disabled when entering the news buffer window."),
        "FromPlatform" => (
            "From Platform",
            "Platform where the original leader symbol comes from, usually NT8 or Quantower."),
        "FromConnection" => (
            "From Connection",
            "Optional broker/feed filter such as CQG, Rithmic, or dxFeed. Leave blank when this mapping should apply to all connections."),
        "FromSymbol" => (
            "From Symbol",
            "Leader-side symbol root or alias. Prefer root maps like ENQ or EP instead of month-specific contracts."),
        "ToPlatform" => (
            "To Platform",
            "Follower platform where this symbol should be translated."),
        "ToSymbol" => (
            "To Symbol",
            "Follower-side symbol root. The bridge still tries to resolve the correct contract month automatically when possible."),
        "OptimizeMiniMicroContracts" => (
            "Optimize Mini/Micro Contracts",
            "Normally keep this on. The bridge can convert 10 micros into 1 mini to reduce contract costs, while still using micros for fractional mini sizing."),
        "CleanupFollowersWhenLeaderFlat" => (
            "Cleanup Followers When Leader Flat",
            "Safety cleanup. If the leader has no position and no working orders after the grace period, followers are force-cleaned to prevent orphaned orders."),
        "LeaderFlatCleanupGraceMs" => (
            "Leader Flat Cleanup Grace (ms)",
            "Delay before forced cleanup after the leader is flat. 1000 means one second. Keep it long enough for slow broker updates, but short enough to clean stale follower state quickly."),
        _ => (
            "Settings Help",
            "This section controls trade-copy behavior and risk limits. For full explanations, open the Help page from the left navigation.")
    };
}
