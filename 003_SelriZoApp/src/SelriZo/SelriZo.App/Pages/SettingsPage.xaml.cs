using System.Text.Json;
using SelriZo.App.Models;
using SelriZo.App.ViewModels;
using SelriZo.App.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Windows.Storage.Pickers;

namespace IxlaNia.Pages;

public sealed partial class SettingsPage : Page
{
    public SettingsViewModel ViewModel { get; } = new();

    public SettingsPage()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        var root = new StackPanel();

        var saveConfigsTopButton = new Button();
        Bind(saveConfigsTopButton, ButtonBase.CommandProperty, "SaveConfigsCommand", BindingMode.OneTime);
        root.Children.Add(saveConfigsTopButton);

        var leaderFlatCleanupGraceMsBox = new NumberBox();
        Bind(leaderFlatCleanupGraceMsBox, NumberBox.ValueProperty, "LeaderFlatCleanupGraceMs", BindingMode.TwoWay);
        root.Children.Add(leaderFlatCleanupGraceMsBox);

        var cleanupFollowersToggle = new ToggleSwitch();
        Bind(cleanupFollowersToggle, ToggleSwitch.IsOnProperty, "CleanupFollowersWhenLeaderFlat", BindingMode.TwoWay);
        root.Children.Add(cleanupFollowersToggle);

        var optimizeMiniMicroToggle = new ToggleSwitch();
        Bind(optimizeMiniMicroToggle, ToggleSwitch.IsOnProperty, "OptimizeMiniMicroContracts", BindingMode.TwoWay);
        root.Children.Add(optimizeMiniMicroToggle);

        var displayCurrencyCombo = new ComboBox();
        Bind(displayCurrencyCombo, Selector.SelectedValueProperty, "DisplayCurrency", BindingMode.TwoWay);
        root.Children.Add(displayCurrencyCombo);

        var checkForUpdatesToggle = new ToggleSwitch();
        Bind(checkForUpdatesToggle, ToggleSwitch.IsOnProperty, "CheckForUpdatesOnStartup", BindingMode.TwoWay);
        root.Children.Add(checkForUpdatesToggle);

        var symbolMapsList = new ListView();
        Bind(symbolMapsList, ItemsControl.ItemsSourceProperty, "SymbolMaps", BindingMode.OneWay);
        root.Children.Add(symbolMapsList);

        var addSymbolMapButton = new Button();
        Bind(addSymbolMapButton, ButtonBase.CommandProperty, "AddSymbolMapCommand", BindingMode.OneTime);
        root.Children.Add(addSymbolMapButton);

        var quantowerFollowersList = new ListView();
        Bind(quantowerFollowersList, ItemsControl.ItemsSourceProperty, "QuantowerFollowers", BindingMode.OneWay);
        root.Children.Add(quantowerFollowersList);

        var addQuantowerFollowerButton = new Button();
        Bind(addQuantowerFollowerButton, ButtonBase.CommandProperty, "AddQuantowerFollowerCommand", BindingMode.OneTime);
        root.Children.Add(addQuantowerFollowerButton);

        var importQuantowerFollowersButton = new Button();
        Bind(importQuantowerFollowersButton, ButtonBase.CommandProperty, "ImportQuantowerFollowersCommand", BindingMode.OneTime);
        root.Children.Add(importQuantowerFollowersButton);

        var quantowerEnabledToggle = new ToggleSwitch();
        Bind(quantowerEnabledToggle, ToggleSwitch.IsOnProperty, "QuantowerConfig.Enabled", BindingMode.TwoWay);
        root.Children.Add(quantowerEnabledToggle);

        var nt8FollowersList = new ListView();
        Bind(nt8FollowersList, ItemsControl.ItemsSourceProperty, "Nt8Followers", BindingMode.OneWay);
        root.Children.Add(nt8FollowersList);

        var addNt8FollowerButton = new Button();
        Bind(addNt8FollowerButton, ButtonBase.CommandProperty, "AddNt8FollowerCommand", BindingMode.OneTime);
        root.Children.Add(addNt8FollowerButton);

        var importNt8FollowersButton = new Button();
        Bind(importNt8FollowersButton, ButtonBase.CommandProperty, "ImportNt8FollowersCommand", BindingMode.OneTime);
        root.Children.Add(importNt8FollowersButton);

        var nt8EnabledToggle = new ToggleSwitch();
        Bind(nt8EnabledToggle, ToggleSwitch.IsOnProperty, "Nt8Config.Enabled", BindingMode.TwoWay);
        root.Children.Add(nt8EnabledToggle);

        var leaderPlatformCombo = new ComboBox();
        Bind(leaderPlatformCombo, Selector.SelectedIndexProperty, "LeaderPlatformIndex", BindingMode.TwoWay);
        root.Children.Add(leaderPlatformCombo);

        var leaderAccountCombo = new ComboBox();
        Bind(leaderAccountCombo, ItemsControl.ItemsSourceProperty, "LeaderAccountOptions", BindingMode.OneWay);
        Bind(leaderAccountCombo, Selector.SelectedValueProperty, "LeaderAccount", BindingMode.TwoWay);
        root.Children.Add(leaderAccountCombo);

        var refreshLeaderAccountsButton = new Button();
        Bind(refreshLeaderAccountsButton, ButtonBase.CommandProperty, "RefreshLeaderAccountsCommand", BindingMode.OneTime);
        root.Children.Add(refreshLeaderAccountsButton);

        var saveConfigsBottomButton = new Button();
        Bind(saveConfigsBottomButton, ButtonBase.CommandProperty, "SaveConfigsCommand", BindingMode.OneTime);
        root.Children.Add(saveConfigsBottomButton);

        Content = new ScrollViewer { Content = root };
    }

    private void Bind(FrameworkElement target, DependencyProperty property, string path, BindingMode mode)
    {
        target.SetBinding(property, new Binding
        {
            Source = ViewModel,
            Path = new PropertyPath(path),
            Mode = mode
        });
    }
}
