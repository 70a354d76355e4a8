using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using SelriZo.App.Models;

namespace IxlaNia.Pages
{
    public sealed partial class SettingsPage : Page
    {
        // Settings layout: general options, symbol mapping, follower sections and leader selection.
        private void BuildLayout()
        {
            RootPage = this;

            LayoutRoot = new Grid();
            Content = LayoutRoot;

            var root = new StackPanel { Spacing = 12 };
            LayoutRoot.Children.Add(root);

            // ---------- general ----------
            var general = new StackPanel { Spacing = 8 };
            general.Children.Add(CreateHelpButton());
            general.Children.Add(CreateHelpButton());
            general.Children.Add(CreateHelpButton());

            CheckUpdatesToggle = new ToggleSwitch();
            general.Children.Add(CheckUpdatesToggle);

            var checkUpdatesButton = new Button { Content = "Check for updates" };
            checkUpdatesButton.Click += CheckForUpdates_Click;
            general.Children.Add(checkUpdatesButton);

            AppThemePendingText = new TextBlock();
            general.Children.Add(AppThemePendingText);

            AppThemeComboBox = new ComboBox();
            AppThemeComboBox.Items.Add(new ComboBoxItem { Content = "System", Tag = "system" });
            AppThemeComboBox.Items.Add(new ComboBoxItem { Content = "Light", Tag = "light" });
            AppThemeComboBox.Items.Add(new ComboBoxItem { Content = "Dark", Tag = "dark" });
            AppThemeComboBox.SelectionChanged += AppThemeComboBox_SelectionChanged;
            general.Children.Add(AppThemeComboBox);

            var saveThemeButton = new Button { Content = "Save" };
            saveThemeButton.Click += SaveTheme_Click;
            general.Children.Add(saveThemeButton);

            root.Children.Add(general);

            // ---------- Quantower ----------
            root.Children.Add(CreateFollowerExpander("Quantower", RemoveQuantowerFollower_Click, UnlockQuantowerFollower_Click));
            root.Children.Add(CreateHelpPanel(20));

            // ---------- NT8 ----------
            root.Children.Add(CreateFollowerExpander("NT8", RemoveNt8Follower_Click, UnlockNt8Follower_Click));
            root.Children.Add(CreateHelpPanel(20));

            // ---------- leader ----------
            var leader = new StackPanel { Spacing = 8 };

            var leaderPlatformCombo = new ComboBox();
            leaderPlatformCombo.SelectionChanged += LeaderPlatform_SelectionChanged;
            leader.Children.Add(leaderPlatformCombo);
            leader.Children.Add(CreateHelpButton());

            var leaderAccountCombo = new ComboBox();
            leaderAccountCombo.SelectionChanged += LeaderAccount_SelectionChanged;
            leader.Children.Add(leaderAccountCombo);
            leader.Children.Add(CreateHelpButton());

            root.Children.Add(leader);
        }

        // One symbol mapping row: five editable fields with help, and a remove button.
        private Grid CreateSymbolMapRow(SymbolMapRow row)
        {
            var grid = new Grid { DataContext = row };
            var fields = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };

            for (int i = 0; i < 5; i++)
            {
                fields.Children.Add(new TextBox());
                fields.Children.Add(CreateHelpButton());
            }

            var removeButton = new Button { Content = "Remove" };
            removeButton.Click += RemoveSymbolMap_Click;
            fields.Children.Add(removeButton);

            grid.Children.Add(fields);
            return grid;
        }

        // One follower account entry with its settings help, remove and unlock actions.
        private Expander CreateFollowerExpander(string header, RoutedEventHandler remove, RoutedEventHandler unlock)
        {
            var body = new StackPanel { Spacing = 6 };

            for (int i = 0; i < 6; i++)
                body.Children.Add(CreateHelpButton());

            var removeButton = new Button { Content = "Remove" };
            removeButton.Click += remove;
            body.Children.Add(removeButton);

            var unlockButton = new Button { Content = "Unlock" };
            unlockButton.Click += unlock;
            body.Children.Add(unlockButton);

            return new Expander { Header = header, Content = body };
        }

        private StackPanel CreateHelpPanel(int count)
        {
            var panel = new StackPanel { Spacing = 6 };
            for (int i = 0; i < count; i++)
                panel.Children.Add(CreateHelpButton());
            return panel;
        }

        private Button CreateHelpButton()
        {
            var button = new Button { Content = "?" };
            button.Click += ShowHelp_Click;
            return button;
        }
    }
}
