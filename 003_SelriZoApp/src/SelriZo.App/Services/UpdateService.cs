/*
 * Fetches version.json from the API base URL, compares its latestVersion with the local version,
 * and reports the result in WinUI ContentDialogs. CheckForUpdatesAsync always shows the dialog for
 * a newer version. Errors, bad metadata and the up-to-date case only produce a dialog when
 * forceShow is true; otherwise they are only logged. If the user accepts the upgrade dialog, the
 * installer URL is passed through UpdateUrlPolicy and the result is opened with the shell.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using SelriZo.Shared;

namespace SelriZo.App.Services;

public sealed class UpdateService
{
    /// <summary>
    /// Deserialization targets, matched case-insensitively, so a JSON key like latestVersion fills
    /// LatestVersion.
    /// </summary>
    private class ServerVersionInfo
    {
        public string LatestVersion { get; set; } = string.Empty;
        public System.Collections.Generic.List<ReleaseInfo> Releases { get; set; } = new System.Collections.Generic.List<ReleaseInfo>();
    }

    private class ReleaseInfo
    {
        public string Version { get; set; } = string.Empty;
        public string InstallerUrl { get; set; } = string.Empty;
        public string ReleaseNotes { get; set; } = string.Empty;
    }

    private readonly HttpClient _httpClient;

    /// <summary>
    /// Each instance owns its client. The 10-second timeout makes a stalled server end in the catch
    /// block instead of hanging the check.
    /// </summary>
    public UpdateService()
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("User-Agent", "SelriZoUpdater/1.0");
        _httpClient.Timeout = TimeSpan.FromSeconds(10);
    }

    public async Task CheckForUpdatesAsync(XamlRoot xamlRoot, bool forceShow = false)
    {
        try
        {
            // TrimEnd keeps exactly one slash before downloads whether or not the base URL ends in
            // a slash.
            var url = SelriZoPaths.ApiBaseUrl.TrimEnd('/') + "/downloads/version.json";
            AppLog.Write($"[UpdateService] Checking for updates from {url}...");

            var jsonString = await _httpClient.GetStringAsync(url);
            if (string.IsNullOrWhiteSpace(jsonString))
            {
                if (forceShow) await ShowDialogAsync(xamlRoot, "Error", "Empty version metadata received from server.");
                return;
            }

            var serverInfo = JsonSerializer.Deserialize<ServerVersionInfo>(jsonString, new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            });

            // Null JSON, an empty latestVersion, or a missing or empty release list all count as
            // invalid metadata.
            if (serverInfo == null || string.IsNullOrWhiteSpace(serverInfo.LatestVersion) || serverInfo.Releases == null || serverInfo.Releases.Count == 0)
            {
                if (forceShow) await ShowDialogAsync(xamlRoot, "Error", "Invalid update metadata format.");
                return;
            }

            var current = SelriZoInfo.Version;
            var latest = serverInfo.LatestVersion;

            // TryCompare sets cmp above zero when the server version is newer than the local one.
            // A parse failure stops the check before any comparison.
            if (!SelriZoVersion.TryCompare(latest, current, out int cmp))
            {
                AppLog.Write($"[UpdateService] Version parsing failed. Current: {current}, Latest: {latest}");
                if (forceShow) await ShowDialogAsync(xamlRoot, "Error", $"Could not parse versions. Local: {current}, Server: {latest}");
                return;
            }

            if (cmp > 0)
            {
                AppLog.Write($"[UpdateService] New version available: {latest} (Current: {current})");
                // The installer URL and release notes come from the first entry in the release
                // list.
                var release = serverInfo.Releases[0];
                await ShowUpdateDialogAsync(xamlRoot, latest, release.InstallerUrl, release.ReleaseNotes);
            }
            else
            {
                AppLog.Write($"[UpdateService] Application is up-to-date. Current: {current}, Latest: {latest}");
                if (forceShow) await ShowDialogAsync(xamlRoot, "Up to Date", $"You are running the latest version of SelriZo (v{current}).");
            }
        }
        catch (Exception ex)
        {
            // Network errors, the timeout, non-success HTTP status and JSON errors all end here,
            // silently unless forceShow is set.
            AppLog.Write($"[UpdateService] Update check failed: {ex.Message}");
            if (forceShow) await ShowDialogAsync(xamlRoot, "Update Check Failed", $"An error occurred while checking for updates:\n{ex.Message}\n\nPlease check your internet connection.");
        }
    }

    private async Task ShowUpdateDialogAsync(XamlRoot xamlRoot, string latestVersion, string downloadUrl, string releaseNotes)
    {
        var dialog = new ContentDialog
        {
            XamlRoot = xamlRoot,
            Title = $"New Version Available (v{latestVersion})",
            PrimaryButtonText = "Download & Upgrade",
            CloseButtonText = "Later",
            DefaultButton = ContentDialogButton.Primary
        };

        // Notes are placed in a ScrollViewer capped at 350 pixels, so long text scrolls instead of
        // stretching the dialog.
        var scroll = new ScrollViewer { MaxHeight = 350 };
        var stack = new StackPanel { Spacing = 12 };

        stack.Children.Add(new TextBlock
        {
            Text = $"A new update (v{latestVersion}) is available. Your local version is v1.61.",
            TextWrapping = TextWrapping.Wrap,
            FontWeight = FontWeights.SemiBold
        });

        stack.Children.Add(new TextBlock
        {
            Text = "Release Notes:",
            TextWrapping = TextWrapping.Wrap,
            FontWeight = FontWeights.Bold,
            Margin = new Thickness(0, 8, 0, 0)
        });

        stack.Children.Add(new TextBlock
        {
            Text = releaseNotes,
            TextWrapping = TextWrapping.Wrap,
            IsTextSelectionEnabled = true
        });

        scroll.Content = stack;
        dialog.Content = scroll;

        // Only the primary button continues. Later or any other dismissal returns without opening
        // anything.
        var result = await dialog.ShowAsync();
        if (result == ContentDialogResult.Primary)
        {
            try
            {
                string safeUrl;
                // safeUrl is opened whether TryResolve succeeds or not; a false result only adds a
                // log line recording the rejected URL.
                if (!UpdateUrlPolicy.TryResolve(downloadUrl, SelriZoPaths.ApiBaseUrl, out safeUrl))
                {
                    AppLog.Write(
                        $"[UpdateService] Installer URL rejected by policy: " +
                        $"'{downloadUrl}'. Opening {safeUrl} instead.");
                }

                AppLog.Write($"[UpdateService] User chose to upgrade. Opening download URL: {safeUrl}");
                // UseShellExecute is needed so the URL is handed to the default handler rather
                // than run as an executable.
                Process.Start(new ProcessStartInfo(safeUrl)
                {
                    UseShellExecute = true
                });
            }
            catch (Exception openEx)
            {
                AppLog.Write($"[UpdateService] Failed to open download link: {openEx.Message}");
            }
        }
    }

    /// <summary>
    /// Single-button dialog for errors and status. MaxLines = 10 truncates long messages such as
    /// exception text.
    /// </summary>
    private async Task ShowDialogAsync(XamlRoot xamlRoot, string title, string message)
    {
        var dialog = new ContentDialog
        {
            XamlRoot = xamlRoot,
            Title = title,
            Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxLines = 10 },
            CloseButtonText = "OK",
            DefaultButton = ContentDialogButton.Close
        };

        await dialog.ShowAsync();
    }
}
