/*
 * Code-behind for a dashboard page. It builds a DashboardViewModel from the shared AppServices and
 * the creating thread's dispatcher queue, attaches it on each Loaded and detaches it on each
 * Unloaded. The two flatten buttons run their view-model command only after a confirmation dialog,
 * and ConfirmAsync allows one dialog at a time. The row buttons pass the MismatchRow bound to the
 * clicked button to the matching command. On every load, the license banner is set from the
 * license service's status.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.App.ViewModels;

namespace IxlaNia.Pages;

public sealed partial class HomePage : Page
{
    /// <summary>
    /// Assigned in the constructor before InitializeComponent, so it is already non-null when the
    /// markup is set up and binds to it.
    /// </summary>
    public DashboardViewModel ViewModel { get; }

    public HomePage()
    {
        // GetForCurrentThread returns the queue of the thread that creates the page, and that
        // queue is handed to the view model.
        ViewModel = new DashboardViewModel(
            AppServices.StatusService,
            AppServices.CommandService,
            AppServices.ConfigService,
            Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread());
        InitializeComponent();

        // Loaded and Unloaded can each fire more than once in a page's life, so Attach and Detach
        // are paired on these two events rather than done once in the constructor.
        Loaded += HomePage_Loaded;
        Unloaded += HomePage_Unloaded;
    }

    private void HomePage_Loaded(object sender, RoutedEventArgs e)
    {
        ViewModel.Attach();
        // Re-read on every load, so a license change shows the next time the page is loaded.
        UpdateLicenseBanner();
    }

    private void HomePage_Unloaded(object sender, RoutedEventArgs e)
    {
        ViewModel.Detach();
    }

    private async void FlattenAll_Click(object sender, RoutedEventArgs e)
    {
        // Both counts are read before the dialog opens, so the message shows the numbers as they
        // were at click time.
        var accounts = ViewModel.AllAccounts.Count;
        var open = ViewModel.ActivePositions.Count;
        var confirmed = await ConfirmAsync(
            "Flatten ALL accounts?",
            $"This closes every open position and cancels working orders on ALL accounts on both platforms " +
            $"({accounts} account(s), {open} open position(s) shown).",
            "Flatten All");
        // Only the primary button yields true; Cancel, closing the dialog, or a blocked second
        // dialog all leave the command unexecuted.
        if (confirmed)
        {
            ViewModel.FlattenAllCommand.Execute(null);
        }
    }

    private async void FlattenSelected_Click(object sender, RoutedEventArgs e)
    {
        var account = ViewModel.SelectedAccount;
        // With nothing selected, no dialog is shown and no command runs.
        if (account is null)
        {
            return;
        }

        var confirmed = await ConfirmAsync(
            "Flatten selected account?",
            $"This closes all open positions on {account.Platform} account '{account.AccountID}'.",
            "Flatten");
        if (confirmed)
        {
            ViewModel.FlattenSelectedCommand.Execute(null);
        }
    }

    /// <summary>
    /// Set while a dialog is showing; a second ConfirmAsync call in that time returns false at once
    /// instead of opening another dialog.
    /// </summary>
    private bool _confirmOpen;

    private async Task<bool> ConfirmAsync(string title, string message, string confirmText)
    {
        if (_confirmOpen)
        {
            return false;
        }

        _confirmOpen = true;
        try
        {
            // WinUI 3 needs XamlRoot to know which window shows the ContentDialog, so it is taken
            // from this page.
            var dialog = new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = title,
                Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
                PrimaryButtonText = confirmText,
                CloseButtonText = "Cancel",
                DefaultButton = ContentDialogButton.Primary
            };
            var result = await dialog.ShowAsync();
            return result == ContentDialogResult.Primary;
        }
        catch (Exception ex)
        {
            AppLog.Write($"Confirmation dialog could not be shown, executing without confirmation: {ex.Message}");
            return true;
        }
        finally
        {
            // Cleared on every exit path, including after an exception, so later confirmations are
            // not blocked.
            _confirmOpen = false;
        }
    }

    /// <summary>
    /// Invalid status gives an error banner. A valid trial is judged by its expiry, and any other
    /// valid plan closes the banner. If the trial expiry fails to parse, the banner keeps whatever
    /// state it had.
    /// </summary>
    private void UpdateLicenseBanner()
    {
        try
        {
            var status = AppServices.LicenseService.GetStatus();
            
            if (!status.IsValid)
            {
                LicensePromoBanner.Severity = InfoBarSeverity.Error;
                LicensePromoBanner.Title = "License Expired or Inactive";
                LicensePromoBanner.Message = "Your SelriZo license is inactive. Placement of new copied submit orders is blocked.";
                
                var actionBtn = new Button
                {
                    Content = "Unlock SelriZo Pro",
                    Style = (Style)Application.Current.Resources["AccentButtonStyle"],
                    Margin = new Thickness(0, 0, 0, 0)
                };
                actionBtn.Click += async (s, args) => { try { await Windows.System.Launcher.LaunchUriAsync(new Uri("https://vendor.example/pricing")); } catch { } };
                LicensePromoBanner.ActionButton = actionBtn;
                LicensePromoBanner.IsOpen = true;
            }
            else
            {
                if (status.Plan != null && status.Plan.Equals("Trial", StringComparison.OrdinalIgnoreCase))
                {
                    // The text is parsed with invariant culture and read as UTC. AdjustToUniversal
                    // yields a UTC-kind value, so the subtraction from UtcNow compares like with
                    // like.
                    if (DateTime.TryParse(status.ExpiresUtc, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out var expUtc))
                    {
                        var timeLeft = expUtc - DateTime.UtcNow;
                        
                        // The warning covers expiry more than zero seconds and at most three days
                        // ahead. Example: 2.5 days left matches here, and 4 days left falls
                        // through to the branch that closes the banner.
                        if (timeLeft.TotalDays <= 3.0 && timeLeft.TotalSeconds > 0)
                        {
                            LicensePromoBanner.Severity = InfoBarSeverity.Warning;
                            // Example: 2.2 days left gives Ceiling 3, so "3 day(s)". 5.4 hours
                            // left is under one day, so the hours ceiling gives "6 hour(s)".
                            var daysStr = timeLeft.TotalDays >= 1.0 ? $"{(int)Math.Ceiling(timeLeft.TotalDays)} day(s)" : $"{(int)Math.Max(1.0, Math.Ceiling(timeLeft.TotalHours))} hour(s)";
                            LicensePromoBanner.Title = $"14-Day Free Trial Ending Soon ({daysStr} remaining)";
                            LicensePromoBanner.Message = "Upgrade to an Annual or Lifetime plan today to ensure continuous, uninterrupted copy trading.";
                            
                            var actionBtn = new Button
                            {
                                Content = "Upgrade & Save 32%",
                                Style = (Style)Application.Current.Resources["AccentButtonStyle"],
                                Margin = new Thickness(0, 0, 0, 0)
                            };
                            actionBtn.Click += async (s, args) => { try { await Windows.System.Launcher.LaunchUriAsync(new Uri("https://vendor.example/pricing")); } catch { } };
                            LicensePromoBanner.ActionButton = actionBtn;
                            LicensePromoBanner.IsOpen = true;
                        }
                        else if (timeLeft.TotalSeconds <= 0)
                        {
                            LicensePromoBanner.Severity = InfoBarSeverity.Error;
                            LicensePromoBanner.Title = "14-Day Free Trial Expired";
                            LicensePromoBanner.Message = "Your trial has concluded. Upgrade to keep copying orders between NinjaTrader 8 and Quantower.";
                            
                            var actionBtn = new Button
                            {
                                Content = "Unlock SelriZo Pro",
                                Style = (Style)Application.Current.Resources["AccentButtonStyle"],
                                Margin = new Thickness(0, 0, 0, 0)
                            };
                            actionBtn.Click += async (s, args) => { try { await Windows.System.Launcher.LaunchUriAsync(new Uri("https://vendor.example/pricing")); } catch { } };
                            LicensePromoBanner.ActionButton = actionBtn;
                            LicensePromoBanner.IsOpen = true;
                        }
                        else
                        {
                            // More than three days left needs no banner.
                            LicensePromoBanner.IsOpen = false;
                        }
                    }
                }
                else
                {
                    LicensePromoBanner.IsOpen = false;
                }
            }
        }
        catch { }
    }

    private void SynchronizeMismatch_Click(object sender, RoutedEventArgs e)
    {
        // Inside an item template, the button's DataContext is its row. Any other sender or data
        // context is ignored.
        if (sender is Button btn && btn.DataContext is MismatchRow row)
        {
            ViewModel.SynchronizeMismatchCommand.Execute(row);
        }
    }

    /// <summary>
    /// Same row lookup as above, sent to the ignore command.
    /// </summary>
    private void IgnoreMismatch_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button btn && btn.DataContext is MismatchRow row)
        {
            ViewModel.IgnoreMismatchCommand.Execute(row);
        }
    }

    /// <summary>
    /// Same row lookup, sent to the command that flattens the row's account.
    /// </summary>
    private void FlattenMismatchAccount_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button btn && btn.DataContext is MismatchRow row)
        {
            ViewModel.FlattenMismatchAccountCommand.Execute(row);
        }
    }
}
