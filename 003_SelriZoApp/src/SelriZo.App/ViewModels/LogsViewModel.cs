/*
 * Lists the application's own logs and the trading-platform integration logs, showing each file's
 * status, last write time, size and the tail of its text. Creating the view model starts a refresh
 * right away. RefreshAsync builds the rows on a worker thread: the fixed known paths come first,
 * then any other .log files in the log directory. It then replaces the Logs collection and selects
 * a row. Changing the selection copies that row's stored tail into SelectedLogContent. The
 * _refreshing flag drops a refresh request that arrives while one is still running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.Shared;

namespace SelriZo.App.ViewModels;

public partial class LogsViewModel : ObservableObject
{
    /// <summary>
    /// Caps the lines shown per log; ReadTail also passes a 512 * 1024 = 524,288 byte read limit.
    /// </summary>
    private const int MaxTailLines = 500;
    /// <summary>
    /// Set for the whole awaited refresh, so a second call during it returns at once.
    /// </summary>
    private bool _refreshing;

    [ObservableProperty]
    public partial LogFileRow? SelectedLog { get; set; }

    [ObservableProperty]
    public partial string SelectedLogContent { get; set; } = "";

    [ObservableProperty]
    public partial string LastRefreshText { get; set; } = "";

    public ObservableCollection<LogFileRow> Logs { get; } = [];

    public LogsViewModel()
    {
        // The returned task is discarded; build failures are caught and logged inside
        // RefreshAsync.
        _ = RefreshAsync();
    }

    [RelayCommand]
    private async Task RefreshAsync()
    {
        if (_refreshing) return;
        _refreshing = true;
        try
        {
            LastRefreshText = "Loading logs...";
        List<LogFileRow> rows;
        try
        {
            // File I/O runs on the thread pool; after the await, the code resumes on the captured
            // context before touching Logs.
            rows = await Task.Run(BuildRows);
        }
        catch (Exception ex)
        {
            AppLog.Write("Logs refresh failed: " + ex.Message);
            // An empty list on failure clears the old rows instead of leaving stale ones.
            rows = [];
        }
        Logs.Clear();
        foreach (var row in rows) Logs.Add(row);
        // Prefers the first readable file, falls back to the first row, and is null when the list
        // is empty.
        SelectedLog = Logs.FirstOrDefault(row => row.Exists) ?? Logs.FirstOrDefault();
        LastRefreshText = "Last refresh: " + DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }
        finally { _refreshing = false; }
    }

    private static List<LogFileRow> BuildRows()
    {
        List<LogFileRow> rows = [];
        // Creates the directory so GetFiles below does not throw on a first run.
        Directory.CreateDirectory(SelriZoPaths.LogDirectory);
        foreach (var path in GetKnownLogPaths())
            rows.Add(BuildRow(path));

        // Skips paths already added as known logs, compared ignoring case, so each file appears
        // once; the extras are sorted by path.
        foreach (var path in Directory.GetFiles(SelriZoPaths.LogDirectory, "*.log")
                                      .Where(path => rows.All(row => !row.Path.Equals(path, StringComparison.OrdinalIgnoreCase)))
                                      .OrderBy(path => path, StringComparer.OrdinalIgnoreCase))
            rows.Add(BuildRow(path));

        return rows;
    }

    [RelayCommand]
    private void OpenLogsFolder()
    {
        try
        {
            Directory.CreateDirectory(SelriZoPaths.LogDirectory);
            Process.Start(new ProcessStartInfo
            {
                FileName = SelriZoPaths.LogDirectory,
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            AppLog.Write("OpenLogsFolder failed: " + ex);
            // Besides the local log, the error is also sent to Sentry.
            Sentry.SentrySdk.CaptureException(ex);
        }
    }

    private static IEnumerable<string> GetKnownLogPaths()
    {
        yield return AppLog.LogPath;
        yield return AppLog.CrashPath;
        yield return SelriZoPaths.DailyLogPath(SelriZoPaths.Nt8LogPath);
        yield return SelriZoPaths.Nt8BootstrapLogPath;
        yield return SelriZoPaths.QuantowerLogPath;
    }

    private static LogFileRow BuildRow(string path)
    {
        var name = Path.GetFileName(path);
        // A missing file yields a placeholder row instead of an exception.
        if (!File.Exists(path))
        {
            return new LogFileRow
            {
                Name = name,
                Path = path,
                Exists = false,
                Status = "Missing",
                LastWriteText = "-",
                SizeText = "-",
                Content = "Log file does not exist yet."
            };
        }

        try
        {
            var info = new FileInfo(path);
            return new LogFileRow
            {
                Name = name,
                Path = path,
                Exists = true,
                Status = "Ready",
                LastWriteText = info.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                SizeText = FormatSize(info.Length),
                Content = ReadTail(path)
            };
        }
        catch (Exception ex)
        {
            // Marked as not existing so the refresh's selection skips it like a missing file.
            return new LogFileRow
            {
                Name = name,
                Path = path,
                Exists = false,
                Status = "Read error",
                LastWriteText = "-",
                SizeText = "-",
                Content = ex.Message
            };
        }
    }

    private static string ReadTail(string path) =>
        LogTailReader.ReadTail(path, MaxTailLines, 512 * 1024);

    private static string FormatSize(long bytes)
    {
        if (bytes < 1024) return bytes.ToString(CultureInfo.InvariantCulture) + " B";
        // For example, 1,536 bytes gives "1.5 KB" and 2,621,440 bytes gives "2.5 MB".
        var kb = bytes / 1024.0;
        if (kb < 1024) return kb.ToString("0.0", CultureInfo.InvariantCulture) + " KB";
        return (kb / 1024.0).ToString("0.0", CultureInfo.InvariantCulture) + " MB";
    }

    partial void OnSelectedLogChanged(LogFileRow? value)
    {
        // Clearing the selection empties the shown content.
        SelectedLogContent = value?.Content ?? "";
    }
}
