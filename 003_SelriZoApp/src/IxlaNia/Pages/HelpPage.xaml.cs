/*
 * Help and licensing page that shows the current license state and the runtime folders, and lets
 * the user activate a key, refresh the stored key, request a trial, and build or upload a support
 * bundle. Each button handler checks its input, calls the license or support-bundle service,
 * passes any license result to ApplyLicenseStatus to redraw the labels, and reports the outcome in
 * a modal dialog through ShowMessageAsync. The page keeps no license state of its own. Every
 * redraw reads the stored key, the machine hash and the status back from the license service.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using SelriZo.Shared;
using SelriZo.App.Services;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI;
using Windows.ApplicationModel.DataTransfer;
using Sentry;

namespace IxlaNia.Pages
{
    public sealed partial class HelpPage : Page
    {
        public HelpPage()
        {
            // Must run before the next calls, because they write to named controls that
            // InitializeComponent creates.
            InitializeComponent();
            TxtAppVersion.Text = "v1.61";
            ApplyRuntimePathText();
            // Fills the license labels from the locally held status, with no online call at
            // startup.
            RefreshLicenseStatus();
        }

        /// <summary>
        /// Refresh uses the key already stored by the license service, not the text box. When no
        /// key is stored, it only redraws the local status and tells the user to activate.
        /// </summary>
        private async void RefreshLicense_Click(object sender, RoutedEventArgs e)
        {
            var key = AppServices.LicenseService.GetStoredLicenseKey();
            if (string.IsNullOrWhiteSpace(key))
            {
                RefreshLicenseStatus();
                await ShowMessageAsync("License Refreshed", "No stored license key was found. Paste your license key and click Activate.");
                return;
            }

            try
            {
                AppLog.Write("Refreshing license online with stored key: " + LicenseKeyMask.Mask(key));
                var status = await AppServices.LicenseService.ValidateLicenseOnlineAsync(key);
                // Applied before the dialog and for both valid and invalid results, so the labels
                // show the server's answer even when the refresh is rejected.
                ApplyLicenseStatus(status);
                if (status.IsValid)
                {
                    await ShowMessageAsync("License Refreshed", "Your license was refreshed online and saved locally.");
                }
                else
                {
                    await ShowMessageAsync("License Refresh Failed", status.Reason);
                }
            }
            catch (Exception ex)
            {
                AppLog.Write("License refresh failed: " + ex);
                // No online result exists after an exception, so the labels fall back to the
                // locally stored status.
                RefreshLicenseStatus();
                await ShowMessageAsync("License Refresh Failed", ex.Message);
            }
        }

        private async void OpenOnlineHelp_Click(object sender, RoutedEventArgs e)
        {
            // A launch failure is swallowed, and the user sees no dialog.
            try { await Windows.System.Launcher.LaunchUriAsync(new Uri("https://vendor.example/docs")); } catch { }
        }

        private async void BuyLicense_Click(object sender, RoutedEventArgs e)
        {
            try { await Windows.System.Launcher.LaunchUriAsync(new Uri("https://vendor.example/pricing")); } catch { }
        }

        private async void ActivateOnline_Click(object sender, RoutedEventArgs e)
        {
            // Trimming makes whitespace-only input empty, so it is rejected by the check below.
            var key = LicenseKeyInput.Text?.Trim();
            if (string.IsNullOrEmpty(key))
            {
                await ShowMessageAsync("Activation Failed", "Please enter a valid license key.");
                return;
            }

            try
            {
                AppLog.Write("Activating license online: " + LicenseKeyMask.Mask(key));
                var status = await AppServices.LicenseService.ValidateLicenseOnlineAsync(key);
                ApplyLicenseStatus(status);
                
                if (status.IsValid)
                {
                    await ShowMessageAsync("Activation Successful", $"Your SelriZo license has been activated on this machine.{Environment.NewLine}Valid until: {status.ExpiresUtc}");
                    // The key box is cleared only on success, so after a rejection the user can
                    // correct the key and retry.
                    LicenseKeyInput.Text = "";
                }
                else
                {
                    await ShowMessageAsync("Activation Failed", status.Reason);
                }
            }
            catch (Exception ex)
            {
                AppLog.Write("Activation failed: " + ex);
                await ShowMessageAsync("Activation Failed", "An error occurred: " + ex.Message);
            }
        }

        private async void RequestTrial_Click(object sender, RoutedEventArgs e)
        {
            var email = TrialEmailInput.Text?.Trim();
            // The only format check is the presence of '@'. For example, "a@b" passes and
            // "user.example" is rejected.
            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
            {
                await ShowMessageAsync("Trial Request Failed", "Please enter a valid email address.");
                return;
            }

            try
            {
                AppLog.Write("Requesting 14-day trial for email: " + email);
                var trialKey = await AppServices.LicenseService.StartTrialAsync(email);
                
                // A null or empty key from the server counts as failure and is not sent for
                // validation.
                if (string.IsNullOrEmpty(trialKey))
                {
                    await ShowMessageAsync("Trial Request Failed", "Failed to obtain trial key from the server.");
                    return;
                }

                // The new trial key goes through the same online validation and status display as
                // a pasted key.
                var status = await AppServices.LicenseService.ValidateLicenseOnlineAsync(trialKey);
                ApplyLicenseStatus(status);
                
                if (status.IsValid)
                {
                    await ShowMessageAsync("Trial Activated", $"Your 14-day trial has been activated on this machine.{Environment.NewLine}Trial Key: {trialKey}{Environment.NewLine}Valid until: {status.ExpiresUtc}");
                    TrialEmailInput.Text = "";
                }
                else
                {
                    await ShowMessageAsync("Trial Activation Failed", status.Reason);
                }
            }
            catch (Exception ex)
            {
                AppLog.Write("Trial request failed: " + ex);
                await ShowMessageAsync("Trial Request Failed", "An error occurred: " + ex.Message);
            }
        }

        private async void CreateSupportBundle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Building the bundle runs on the thread pool so the UI thread is not blocked. The
                // await resumes on the UI context, so opening the folder and showing the dialog
                // happen there.
                var bundlePath = await Task.Run(() => AppServices.SupportBundleService.CreateBundle());
                AppServices.SupportBundleService.OpenBundleFolder(bundlePath);
                await ShowMessageAsync("Support Bundle Created", $"{bundlePath}{Environment.NewLine}{Environment.NewLine}Send this ZIP file when support asks for diagnostics.");
            }
            catch (Exception ex)
            {
                AppLog.Write("CreateSupportBundle failed: " + ex);
                // Failures are both written to the local log and sent to Sentry.
                SentrySdk.CaptureException(ex);
                await ShowMessageAsync("Support Bundle Failed", ex.Message);
            }
        }

        private async void SubmitSupportBundle_Click(object sender, RoutedEventArgs e)
        {
            var description = SupportDescriptionInput.Text?.Trim();
            // The contact email comes from the local license status, not from a text box, so an
            // upload needs an activated or refreshed license first.
            var email = AppServices.LicenseService.GetStatus().Email?.Trim();

            // The description must be at least 10 characters after trimming. For example, "it
            // crashed" (10) passes and "crashed" (7) is rejected. It is checked before the email.
            if (string.IsNullOrWhiteSpace(description) || description.Length < 10)
            {
                await ShowMessageAsync("Support Upload Failed", "Please describe what happened, including platform and approximate time if possible.");
                return;
            }

            if (string.IsNullOrWhiteSpace(email) || !email.Contains("@"))
            {
                await ShowMessageAsync("Support Upload Failed", "No license email was found locally. Refresh or activate your license first, then send the support bundle.");
                return;
            }

            try
            {
                AppLog.Write("Submitting support bundle for email: " + email);
                var result = await AppServices.SupportBundleService.SubmitBugOnlineAsync(email, description);
                // The description is cleared only after a successful upload, so on failure the
                // text stays for a retry.
                SupportDescriptionInput.Text = "";
                await ShowMessageAsync("Support Bundle Sent", $"{result}{Environment.NewLine}{Environment.NewLine}Support email: support@vendor.example");
            }
            catch (Exception ex)
            {
                AppLog.Write("SubmitSupportBundle failed: " + ex);
                SentrySdk.CaptureException(ex);
                await ShowMessageAsync("Support Upload Failed", $"{ex.Message}{Environment.NewLine}{Environment.NewLine}Create a local ZIP and email it to support@vendor.example.");
            }
        }


        private void RefreshLicenseStatus()
        {
            // Reads the status held locally by the service, with no network call.
            ApplyLicenseStatus(AppServices.LicenseService.GetStatus());
        }

        private void ApplyRuntimePathText()
        {
            var controlCenterRoot = SelriZoPaths.Root;
            // The support folder sits directly under the runtime root, matching the location named
            // in the bundle text below.
            var supportRoot = Path.Combine(controlCenterRoot, "support");

            LicensePathInfoBar.Message = SelriZoPaths.LicensePath + ". Without a valid license, new copied submit orders are blocked; cancel and flatten stay available.";
            SupportBundlePathText.Text = "The Logs page reads the latest Control Center, NT8, Quantower, and crash logs. Support Bundle creates a ZIP under " + supportRoot + ".";
            RuntimeRootPathText.Text = "Runtime data is stored under " + controlCenterRoot + ". Main folders: config, status, commands, logs, license, journal, and support.";
        }

        /// <summary>
        /// Machine hash and stored key are re-read from the service on every call rather than taken
        /// from the status argument, so they are correct whichever status is passed in.
        /// </summary>
        private void ApplyLicenseStatus(SelriZoLicenseStatus status)
        {
            MachineHashText.Text = "Machine hash: " + AppServices.LicenseService.GetMachineHash();
            var storedKey = AppServices.LicenseService.GetStoredLicenseKey();
            LicenseKeyText.Text = string.IsNullOrWhiteSpace(storedKey) ? "License key: not stored yet" : "License key: " + storedKey;

            if (status.IsValid)
            {
                // A blank plan name falls back to the word "Valid".
                LicenseStatusText.Text = "License: " + (string.IsNullOrWhiteSpace(status.Plan) ? "Valid" : status.Plan);
                LicenseStatusText.Foreground = new SolidColorBrush(ColorHelper.FromArgb(255, 125, 220, 144));
                LicenseDetailText.Text = BuildValidLicenseDetail(status);
                // Returning here keeps the invalid styling below from overwriting the valid
                // display.
                return;
            }

            LicenseStatusText.Text = "License: Invalid";
            LicenseStatusText.Foreground = new SolidColorBrush(ColorHelper.FromArgb(255, 255, 125, 135));
            // The invalid detail uses the hash carried in the status, shortened by
            // ShortMachineHash, not the full hash shown above.
            LicenseDetailText.Text = status.Reason + " | Machine " + ShortMachineHash(status.MachineHash);
        }

        private async Task ShowMessageAsync(string title, string message)
        {
            // ContentDialog in WinUI needs the page's XamlRoot to know which window to appear in.
            // The TextBlock wraps long messages and allows selection, so paths and keys can be
            // copied.
            var dialog = new Microsoft.UI.Xaml.Controls.ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = title,
                CloseButtonText = "OK",
                DefaultButton = Microsoft.UI.Xaml.Controls.ContentDialogButton.Close,
                Content = new Microsoft.UI.Xaml.Controls.TextBlock
                {
                    Text = message,
                    TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap,
                    IsTextSelectionEnabled = true
                }
            };

            await dialog.ShowAsync();
        }

        private static string BuildValidLicenseDetail(SelriZoLicenseStatus status)
        {
            // The owner label prefers CustomerName and falls back to Email. For example, a blank
            // name and email "a@b" give "a@b | " followed by Reason. When both are blank, Reason
            // alone is returned.
            var owner = !string.IsNullOrWhiteSpace(status.CustomerName) ? status.CustomerName : status.Email;
            if (string.IsNullOrWhiteSpace(owner))
            {
                return status.Reason;
            }

            return owner + " | " + status.Reason;
        }

        private static string ShortMachineHash(string machineHash)
        {
            if (string.IsNullOrWhiteSpace(machineHash))
            {
                return "-";
            }

            // Keeps the last eight characters. A 12-character hash "0123456789AB" becomes
            // "456789AB", a hash of eight or fewer characters is returned whole, and a blank hash
            // shows "-".
            return machineHash.Length > 8 ? machineHash.Substring(machineHash.Length - 8) : machineHash;
        }
    }
}
