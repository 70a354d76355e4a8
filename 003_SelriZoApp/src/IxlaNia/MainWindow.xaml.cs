/*
 * Builds the main shell window. It extends content into a tall custom title bar, applies the saved
 * theme, sets the currency symbol, and shows the home page. It then decides whether the agreement
 * overlay blocks navigation. The overlay stays up, with navigation disabled, until a file on disk
 * records acceptance for this machine's hash. Accepting writes that file, and declining exits the
 * app. Menu selections map item tags to pages. After load it may check for updates, and on close
 * it disposes the heartbeat service.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using SelriZo.App.Services;
using SelriZo.Shared;
using IxlaNia.Pages;
using Windows.Storage;

using System.Linq;

namespace IxlaNia
{
    public sealed partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();

            // Custom title bar: extend content into it and give the whole bar drag area.
            this.ExtendsContentIntoTitleBar = true;
            this.SetTitleBar(AppTitleBar);
            this.AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Tall;
            this.AppWindow.SetIcon("Assets/AppIcon.ico");

            ApplyAppTheme();
            // If reading the config throws, Formatters.CurrencySymbol keeps whatever it already
            // holds. A null DisplayCurrency falls back to "$".
            try
            {
                // Set the currency symbol used by the formatters before the first page binds.
                Converters.Formatters.CurrencySymbol =
                    AppServices.ConfigService.GetNt8ConfigCached().DisplayCurrency ?? "$";
            }
            catch { }

            // Default page.
            NavigateOnce(typeof(HomePage));
            // The page is already shown at this point. If this selection raises SelectionChanged,
            // NavigateOnce returns early for an item that maps to HomePage.
            NavView.SelectedItem = NavView.MenuItems[0];

            // This runs after the first navigation, so the home page already sits behind the
            // overlay while it is visible.
            CheckAgreement();

            MainRoot.Loaded += MainRoot_Loaded;
            Closed += MainWindow_Closed;
        }

        private void MainWindow_Closed(object sender, WindowEventArgs args)
        {
            // Its Dispose writes an inactive heartbeat, so the add-on sees the Control Center gone at once.
            AppServices.HeartbeatService.Dispose();
        }

        /// <summary>
        /// The 1500 ms delay runs only when the startup check is enabled. When the setting is off,
        /// nothing happens.
        /// </summary>
        private async void MainRoot_Loaded(object sender, RoutedEventArgs e)
        {
            if (AppServices.AppSettingsService.CheckForUpdatesOnStartup)
            {
                await Task.Delay(1500); // Wait for UI to render
                await AppServices.UpdateService.CheckForUpdatesAsync(this.MainRoot.XamlRoot, false);
            }
        }

        private void ApplyAppTheme()
        {
            MainRoot.RequestedTheme = AppSettingsService.ToElementTheme(AppServices.AppSettingsService.CurrentTheme);
        }

        private void CheckAgreement()
        {
            // Starts as false, so a missing file, unparsable JSON or a non-boolean IsAccepted all
            // leave the overlay showing. GetBoolean throws on the wrong kind of value, and the
            // empty catch absorbs it.
            bool isAccepted = false;
            try
            {
                string agreementFile = SelriZoPaths.AgreementPath;
                if (File.Exists(agreementFile))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(agreementFile));
                    var root = doc.RootElement;
                    if (root.TryGetProperty("IsAccepted", out var iaProp) && iaProp.GetBoolean())
                    {
                        // A missing MachineHash or a null string fails the comparison, and the
                        // comparison ignores case. For example, a file carried over from another
                        // machine holds that machine's hash, so the overlay comes back and
                        // acceptance must be given again here.
                        if (root.TryGetProperty("MachineHash", out var mhProp) && SelriZoLicense.GetMachineHash().Equals(mhProp.GetString(), StringComparison.OrdinalIgnoreCase))
                        {
                            isAccepted = true;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            if (isAccepted)
            {
                AgreementOverlay.Visibility = Visibility.Collapsed;
                NavView.IsEnabled = true;
            }
            else
            {
                AgreementOverlay.Visibility = Visibility.Visible;
                NavView.IsEnabled = false;
                // Only this branch fills in the text, so AcceptButton_Click can rebuild it with an
                // error prefix.
                AgreementTextBlock.Text = GetAgreementText();
            }
        }

        private string GetAgreementText()
        {
            return @"SELRIZO RISK DISCLAIMER & TERMS OF SERVICE

Trading financial instruments, futures, CFDs, and copy trading involves an extremely high level of risk and may result in the loss of all capital. By using this software (SelriZo), you explicitly acknowledge these risks and agree to the following terms:

1. NO FINANCIAL OR INVESTMENT ADVICE
The software is intended solely for technical automation and trade synchronization. The authors, developers, and distributors do not provide investment, trading, or financial advice. You are solely responsible for all trading decisions and strategies.

2. THIRD-PARTY STATUS & INDEPENDENCE
SelriZo is an independent third-party software utility. It is not affiliated with, endorsed by, sponsored by, or partnered with NinjaTrader, Quantower, or any broker or prop firm. You acknowledge that your trading is governed by the platform rules, API terms, and broker agreements of your respective platforms, and that any platform updates, API modifications, or service disruptions by NinjaTrader or Quantower are outside of our control.

3. LIMITATION OF LIABILITY & NO WARRANTY
SelriZo is provided ""as is"" and ""with all faults,"" without warranties of any kind, either express or implied. Under no circumstances shall the developers, authors, or distributors be held liable for any financial losses, damages, loss of profits, system crashes, network drops, or execution errors resulting directly or indirectly from the use of this software.

4. TECHNICAL RISKS, LATENCY, AND SLIPPAGE
You acknowledge that copy trading is subject to execution latency (network delays), price slippage, and execution differences between accounts. Perfect synchronization or identical pricing across all leader and follower accounts is not guaranteed.

5. CRITICAL MONITORING & PROP FIRM COMPLIANCE
You are strictly required to continuously monitor all trading accounts in NinjaTrader and Quantower at all times while the copier is active. You must be prepared to manually intervene, modify, or flatten positions immediately if any order mismatches, connection drops, or platform errors occur. You are also solely responsible for ensuring that copy trading complies with the terms, conditions, and regulations of any prop firms or brokers you utilize.

6. LICENSING AND VALIDATION
You acknowledge that the software requires a valid, active license. If the license is expired, invalid, or bound to another machine, the placement of new copied submit orders will be blocked, while emergency cancel and flatten operations remain available.";
        }

        private void AgreementCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Accept is usable only while the checkbox is ticked. The Unchecked handler below
            // disables it again.
            AcceptButton.IsEnabled = true;
        }

        private void AgreementCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            AcceptButton.IsEnabled = false;
        }

        private void DeclineButton_Click(object sender, RoutedEventArgs e)
        {
            // Exits without writing anything, so the agreement is asked for again on the next
            // launch.
            Microsoft.UI.Xaml.Application.Current.Exit();
        }

        private void AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string agreementFile = SelriZoPaths.AgreementPath;
                // GetDirectoryName can return null or empty for a root or bare file name. In that
                // case no folder is created and the write goes ahead anyway.
                var dir = Path.GetDirectoryName(agreementFile);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // CheckAgreement reads back only IsAccepted and MachineHash. The other fields are
                // stored for the record, and AcceptedUtc uses the round-trip "o" format.
                var agreementData = new
                {
                    IsAccepted = true,
                    AcceptedUtc = DateTime.UtcNow.ToString("o"),
                    MachineHash = SelriZoLicense.GetMachineHash(),
                    Username = Environment.UserName,
                    AgreementVersion = "1.61"
                };

                string json = JsonSerializer.Serialize(agreementData, new JsonSerializerOptions { WriteIndented = true });
                // Overwrites any earlier agreement file, so a hash from another machine is
                // replaced by this machine's hash.
                File.WriteAllText(agreementFile, json);

                AgreementOverlay.Visibility = Visibility.Collapsed;
                NavView.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Surface the failure instead of swallowing it — otherwise the
                // overlay just never goes away and the app looks frozen.
                AppLog.Write("Failed to save agreement: " + ex);
                // The overlay and the disabled navigation stay as they were. The error is
                // prepended to the full agreement text so the user can read it and press Accept
                // again.
                AgreementTextBlock.Text =
                    "COULD NOT SAVE YOUR ACCEPTANCE: " + ex.Message + "\n" +
                    "Check that the SelriZo folder is writable (" +
                    SelriZoPaths.ConfigDirectory + ") and click Accept again.\n\n" + GetAgreementText();
            }
        }

        /// <summary>
        /// The comparison is by page type, so re-selecting the current menu item keeps the existing
        /// page instance and its state.
        /// </summary>
        private void NavigateOnce(Type pageType)
        {
            // Avoid re-instantiating a page that's already displayed.
            if (NavFrame.CurrentSourcePageType == pageType) return;
            NavFrame.Navigate(pageType);
        }

        private void NavView_SelectionChanged(NavigationView sender, NavigationViewSelectionChangedEventArgs args)
        {
            if (args.SelectedItem is NavigationViewItem item)
            {
                // Tags must match the menu items exactly. A null or unknown tag matches no case
                // and leaves the current page in place, and the "Logs" tag opens AboutPage.
                switch (item.Tag?.ToString())
                {
                    case "Dashboard":
                        NavigateOnce(typeof(HomePage));
                        break;
                    case "Journal":
                        NavigateOnce(typeof(JournalPage));
                        break;
                    case "History":
                        NavigateOnce(typeof(HistoryPage));
                        break;
                    case "Settings":
                        NavigateOnce(typeof(SettingsPage));
                        break;
                    case "Logs":
                        NavigateOnce(typeof(AboutPage));
                        break;
                    case "Help":
                        NavigateOnce(typeof(HelpPage));
                        break;
                }
            }
        }
    }
}
