using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommunityToolkit.WinUI.UI.Controls;
using CommunityToolkit.WinUI.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Navigation;
using Windows.Storage.Pickers;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.App.ViewModels;

namespace IxlaNia.Pages;

public sealed partial class SettingsPage : Page
{
    private readonly NumberBox _leaderFlatCleanupGraceBox = new();
    private readonly ToggleSwitch _cleanupFollowersToggle = new();
    private readonly ToggleSwitch _optimizeMiniMicroToggle = new();
    private readonly ComboBox _displayCurrencyCombo = new();
    private readonly ToggleSwitch _checkForUpdatesToggle = new();
    private readonly ToggleSwitch _quantowerEnabledToggle = new();
    private readonly Button _importNt8FollowersButton = new();
    private readonly ToggleSwitch _nt8EnabledToggle = new();
    private readonly ComboBox _leaderPlatformCombo = new();
    private readonly ComboBox _leaderAccountCombo = new();
    private readonly Button _refreshLeaderAccountsButton = new();

    public SettingsPage()
    {
        InitializeComponent();
        BoundSettingsHost.Children.Add(CreateBoundSettingsPanel());
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        ViewModel = App.SettingsViewModel;
        BindSettingsControls(ViewModel);
        var symbolRows = ViewModel.SymbolMaps;
        App.Services.GetRequiredService<FollowerSymbolMonitorService>()
            .RefreshFromSymbolMapCollection(symbolRows);
        _ = LoadAppVersionAsync();
        _ = ViewModel.RefreshTradingPlatformsAsync();
        _ = LoadVirtualHostingStateAsync();
    }

    private StackPanel CreateBoundSettingsPanel()
    {
        var panel = new StackPanel();
        panel.Children.Add(_leaderFlatCleanupGraceBox);
        panel.Children.Add(_cleanupFollowersToggle);
        panel.Children.Add(_optimizeMiniMicroToggle);
        panel.Children.Add(_displayCurrencyCombo);
        panel.Children.Add(_checkForUpdatesToggle);
        panel.Children.Add(_quantowerEnabledToggle);
        panel.Children.Add(_importNt8FollowersButton);
        panel.Children.Add(_nt8EnabledToggle);
        panel.Children.Add(_leaderPlatformCombo);
        panel.Children.Add(_leaderAccountCombo);
        panel.Children.Add(_refreshLeaderAccountsButton);
        return panel;
    }

    private void BindSettingsControls(SettingsViewModel viewModel)
    {
        _leaderFlatCleanupGraceBox.SetBinding(NumberBox.ValueProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.LeaderFlatCleanupGraceMs), BindingMode.TwoWay));
        _cleanupFollowersToggle.SetBinding(ToggleSwitch.IsOnProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.CleanupFollowersWhenLeaderFlat), BindingMode.TwoWay));
        _optimizeMiniMicroToggle.SetBinding(ToggleSwitch.IsOnProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.OptimizeMiniMicroContracts), BindingMode.TwoWay));
        _displayCurrencyCombo.SetBinding(ComboBox.SelectedValueProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.DisplayCurrency), BindingMode.TwoWay));
        _checkForUpdatesToggle.SetBinding(ToggleSwitch.IsOnProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.CheckForUpdatesOnStartup), BindingMode.TwoWay));
        _quantowerEnabledToggle.SetBinding(ToggleSwitch.IsOnProperty,
            CreateBinding(viewModel, "QuantowerConfig.Enabled", BindingMode.TwoWay));
        _importNt8FollowersButton.SetBinding(Button.CommandProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.ImportNt8FollowersCommand), BindingMode.OneWay));
        _nt8EnabledToggle.SetBinding(ToggleSwitch.IsOnProperty,
            CreateBinding(viewModel, "Nt8Config.Enabled", BindingMode.TwoWay));
        _leaderPlatformCombo.SetBinding(ComboBox.SelectedIndexProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.LeaderPlatformIndex), BindingMode.TwoWay));
        _leaderAccountCombo.SetBinding(ComboBox.ItemsSourceProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.LeaderAccountOptions), BindingMode.OneWay));
        _leaderAccountCombo.SetBinding(ComboBox.SelectedItemProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.LeaderAccount), BindingMode.TwoWay));
        _refreshLeaderAccountsButton.SetBinding(Button.CommandProperty,
            CreateBinding(viewModel, nameof(SettingsViewModel.RefreshLeaderAccountsCommand), BindingMode.OneWay));
    }

    private static Binding CreateBinding(object source, string path, BindingMode mode) => new()
    {
        Source = source,
        Path = new PropertyPath(path),
        Mode = mode
    };

    private async Task LoadAppVersionAsync()
    {
        try
        {
            var v = await App.Services.GetRequiredService<AppVersionService>().ReadEffectiveAppVersionStampAsync()
                .ConfigureAwait(true);
            DispatcherQueue.TryEnqueue(() =>
            {
                if (AppVersionText != null)
                    AppVersionText.Text = v;
            });
        }
        catch (Exception ex)
        {
            App.AppLogger.Warning("Settings page: could not load app version: {Message}", ex.Message);
        }
    }

    private void OpenGitHub_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            _ = Windows.System.Launcher.LaunchUriAsync(
                new Uri("https://github.com/example-dev/SelriZo"));
        }
        catch
        {
            // ignore shell failures
        }
    }

    private async void RequireMt5Symbol_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { Tag: SymbolMapRow row } || row is RiskCalculatorRowKind || IsUpdatingInheritedRow)
            return;

        if (row.IsRequiredMt5Symbol)
        {
            row.IsRequiredMt5Symbol = false;
            return;
        }

        if (row.HasAnyExclusiveMt5Symbol)
        {
            var removed = await ShowRemoveRequiredExclusiveDialogAsync().ConfigureAwait(true);
            if (!removed)
                return;

            IsUpdatingInheritedRow = true;
            try
            {
                foreach (var other in ViewModel.SymbolMaps.Where(x =>
                             x.IsRequiredMt5Symbol || x.IsExclusiveMt5Symbol))
                {
                    if (ReferenceEquals(other, row))
                        continue;
                    other.IsRequiredMt5Symbol = false;
                    other.IsExclusiveMt5Symbol = false;
                }
            }
            finally
            {
                IsUpdatingInheritedRow = false;
            }
        }

        row.IsExclusiveMt5Symbol = false;
        row.IsRequiredMt5Symbol = true;
    }

    private async void ExclusiveMt5Symbol_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { Tag: SymbolMapRow row } || row is RiskCalculatorRowKind || IsUpdatingInheritedRow)
            return;

        // Toggle off always allowed.
        if (row.IsExclusiveMt5Symbol)
        {
            row.IsExclusiveMt5Symbol = false;
            return;
        }

        if (row.HasAnyExclusiveMt5Symbol)
        {
            var removed = await ShowRemoveRequiredExclusiveDialogAsync().ConfigureAwait(true);
            if (!removed)
                return;

            IsUpdatingInheritedRow = true;
            try
            {
                foreach (var other in ViewModel.SymbolMaps.Where(x =>
                             x.IsRequiredMt5Symbol || x.IsExclusiveMt5Symbol))
                {
                    if (ReferenceEquals(other, row))
                        continue;
                    other.IsRequiredMt5Symbol = false;
                    other.IsExclusiveMt5Symbol = false;
                }
            }
            finally
            {
                IsUpdatingInheritedRow = false;
            }
        }

        row.IsRequiredMt5Symbol = false;
        row.IsExclusiveMt5Symbol = true;
    }

    private static async Task<bool> ShowRemoveRequiredExclusiveDialogAsync()
    {
        var rm = LocalizationService.ResourceManager;
        var dialog = new ContentDialog
        {
            XamlRoot = App.MainWindowInstance.Content.XamlRoot,
            Title = rm.GetString("SettingsRemoveRequiredExclusiveTitle")!,
            Content = rm.GetString("SettingsRemoveRequiredExclusiveBody")!,
            PrimaryButtonText = rm.GetString("SettingsRemoveRequired")!,
            CloseButtonText = rm.GetString("CancelButton")!,
            DefaultButton = ContentDialogButton.Primary
        };
        var result = await dialog.ShowAsync();
        return result == ContentDialogResult.Primary;
    }

    private static async Task ShowSymbolMapAppliedDialogAsync(int updatedQuantowerRows)
    {
        var rm = LocalizationService.ResourceManager;
        var bodyKey = updatedQuantowerRows > 0 ? "SettingsSymbolMaps_AppliedBody_Qt" : "SettingsSymbolMaps_AppliedBody";
        var body = rm.GetString(bodyKey)!.Replace("{0}", updatedQuantowerRows.ToString(CultureInfo.InvariantCulture));
        var dialog = new ContentDialog
        {
            XamlRoot = App.MainWindowInstance.Content.XamlRoot,
            Title = rm.GetString("SettingsSymbolMaps_AppliedTitle")!,
            Content = body,
            CloseButtonText = rm.GetString("ActionOk")!,
            DefaultButton = ContentDialogButton.Close
        };
        await dialog.ShowAsync();
    }

    private async Task LoadVirtualHostingStateAsync()
    {
        try
        {
            var svc = App.Services.GetRequiredService<VirtualHostingService>();
            var (vhd, _) = await svc.GetStateAsync().ConfigureAwait(true);
            ApplyVirtualHostingUi(vhd);
        }
        catch (Exception ex)
        {
            App.AppLogger.Warning("Settings page: virtual hosting state failed: {Message}", ex.Message);
        }
    }

    private void ApplyVirtualHostingUi((string? Path, bool Mounted, string? LastError) vhd)
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            if (VirtualHostingPathText != null)
            {
                VirtualHostingPathText.Text = string.IsNullOrWhiteSpace(vhd.Path)
                    ? "—"
                    : vhd.Path;
            }

            if (VirtualHostingMountedText != null)
            {
                var rm = LocalizationService.ResourceManager;
                VirtualHostingMountedText.Text = vhd.Mounted
                    ? rm.GetString("SettingsVirtualHostingMounted")!
                    : rm.GetString("SettingsVirtualHostingNotMounted")!;
            }

            if (VirtualHostingErrorText != null)
            {
                var show = vhd.LastError is { Length: > 0 } &&
                           vhd.Mounted &&
                           vhd.LastError!.Contains("fora do .vhdx", StringComparison.OrdinalIgnoreCase);
                VirtualHostingErrorText.Text = vhd.LastError ?? "";
                VirtualHostingErrorText.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            }
        });
    }

    private async void CreateVirtualHosting_Click(object sender, RoutedEventArgs e)
    {
        var svc = App.Services.GetRequiredService<VirtualHostingService>();
        var picker = new FolderPicker();
        var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindowInstance);
        WinRT.Interop.InitializeWithWindow.Initialize(picker, hwnd);
        picker.FileTypeFilter.Add("*");
        var folder = await picker.PickSingleFolderAsync();
        if (folder == null)
            return;

        try
        {
            var (mounted, _, err) = await svc.CreateAndMountUserDataAsync(folder.Path).ConfigureAwait(true);

            var rm = LocalizationService.ResourceManager;
            var dialog = new ContentDialog
            {
                XamlRoot = App.MainWindowInstance.Content.XamlRoot,
                Title = mounted
                    ? rm.GetString("SettingsVirtualHostingCreateSuccessTitle")!
                    : rm.GetString("SettingsVirtualHostingMountFailedTitle")!,
                PrimaryButtonText = rm.GetString("ActionOk")!,
                DefaultButton = ContentDialogButton.Primary
            };

            if (!mounted && !string.IsNullOrWhiteSpace(err))
            {
                dialog.Content = err;
            }
            else if (mounted)
            {
                ViewModel.AppendLog("Disco do .vhdx criado e montado em User Data.");
            }

            await dialog.ShowAsync();
            await LoadVirtualHostingStateAsync().ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            ViewModel.AppendLog($"Falha ao criar Disco: {ex.Message}");
            var rm = LocalizationService.ResourceManager;
            var fail = new ContentDialog
            {
                XamlRoot = App.MainWindowInstance.Content.XamlRoot,
                Title = rm.GetString("SettingsVirtualHostingMountFailedTitle")!,
                Content = ex.Message,
                PrimaryButtonText = rm.GetString("ActionOk")!,
                DefaultButton = ContentDialogButton.Primary
            };
            await fail.ShowAsync();
        }
    }

    private async void VirtualHostingMount_Click(object sender, RoutedEventArgs e)
    {
        var svc = App.Services.GetRequiredService<VirtualHostingService>();
        (bool Success, string? ErrorMessage) r;
        try
        {
            r = await svc.MountConfiguredAsync().ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            var rm = LocalizationService.ResourceManager;
            var fail = new ContentDialog
            {
                XamlRoot = App.MainWindowInstance.Content.XamlRoot,
                Title = rm.GetString("SettingsVirtualHostingMountFailedTitle")!,
                Content = ex.Message,
                PrimaryButtonText = rm.GetString("ActionOk")!,
                DefaultButton = ContentDialogButton.Primary
            };
            await fail.ShowAsync();
            return;
        }

        if (!r.Success && !string.IsNullOrWhiteSpace(r.ErrorMessage))
        {
            var rm = LocalizationService.ResourceManager;
            var fail = new ContentDialog
            {
                XamlRoot = App.MainWindowInstance.Content.XamlRoot,
                Title = rm.GetString("SettingsVirtualHostingMountFailedTitle")!,
                Content = r.ErrorMessage,
                PrimaryButtonText = rm.GetString("ActionOk")!,
                DefaultButton = ContentDialogButton.Primary
            };
            await fail.ShowAsync();
        }

        await LoadVirtualHostingStateAsync().ConfigureAwait(true);
    }

    private async void VirtualHostingUnmount_Click(object sender, RoutedEventArgs e)
    {
        var svc = App.Services.GetRequiredService<VirtualHostingService>();
        try
        {
            await svc.UnmountAsync().ConfigureAwait(true);
            ViewModel.AppendLog("Disco desmontado (User Data voltou ao caminho normal).");
        }
        catch (Exception ex)
        {
            ViewModel.AppendLog($"Falha ao desmontar: {ex.Message}");
        }

        await LoadVirtualHostingStateAsync().ConfigureAwait(true);
    }

    private async void VirtualHostingBrowse_Click(object sender, RoutedEventArgs e)
    {
        var picker = new FileOpenPicker
        {
            CommitButtonText = LocalizationService.ResourceManager.GetString("SettingsVirtualHostingBrowse")!
        };
        var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindowInstance);
        WinRT.Interop.InitializeWithWindow.Initialize(picker, hwnd);
        picker.FileTypeFilter.Add(".vhdx");
        var file = await picker.PickSingleFileAsync();
        if (file == null)
            return;

        ViewModel.VirtualHostingPath = file.Path;
        await ViewModel.PersistSettingsAsync().ConfigureAwait(true);
        ViewModel.AppendLog($"Caminho do .vhdx atualizado para: {file.Path}");
        await LoadVirtualHostingStateAsync().ConfigureAwait(true);
    }
}
