/*
 * Turns control actions into JSON command files written to per-platform command directories.
 * SendCommand first checks an in-memory throttle for emergency actions, then expands All to both
 * platforms and writes one file per platform. Each file is written under a .tmp name and renamed
 * into place, with up to three attempts on I/O or access errors. The throttle dictionary is shared
 * across calls and guarded by a lock. Write failures are logged and reported to Sentry, not
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using SelriZo.Shared;

namespace SelriZo.App.Services;

public sealed class CommandService
{
    /// <summary>
    /// This is the window in which a repeat emergency command with the same throttle key is
    /// dropped; 1500 ms is 15,000,000 ticks.
    /// </summary>
    private const int EmergencyCommandCooldownMs = 1500;
    private readonly object _recentCommandLock = new();
    /// <summary>
    /// Maps each throttle key to the UtcNow ticks of the last command that was actually sent.
    /// Entries are never removed.
    /// </summary>
    private readonly Dictionary<string, long> _recentEmergencyCommands = new(StringComparer.OrdinalIgnoreCase);

    private readonly JsonSerializerOptions _jsonOptions = new()
    {
        WriteIndented = true,
        Converters = { new JsonStringEnumConverter() }
    };

    /// <summary>
    /// Holds only NT8 and Quantower, so a command for All must be expanded before WriteCommand,
    /// which otherwise skips it.
    /// </summary>
    private readonly IReadOnlyDictionary<ControlPlatform, string> CommandDirectories =
        new Dictionary<ControlPlatform, string>
        {
            { ControlPlatform.NT8, SelriZoPaths.Nt8CommandDirectory },
            { ControlPlatform.Quantower, SelriZoPaths.QuantowerCommandDirectory }
        };

    public CommandService()
    {
        Directory.CreateDirectory(SelriZoPaths.Nt8CommandDirectory);
        Directory.CreateDirectory(SelriZoPaths.QuantowerCommandDirectory);
    }

    public void SendCommand(
        ControlCommandAction action,
        ControlPlatform platform,
        string accountId = "",
        string reason = "Control Center")
    {
        if (ShouldSuppressEmergencyCommand(action, platform, accountId, reason))
        {
            AppLog.Write($"CommandService suppressed duplicate emergency command: {action} platform={platform} account={accountId ?? string.Empty}");
            return;
        }

        // All fans out to both platforms, and each platform gets its own file with its own
        // CommandId.
        var targetPlatforms = platform == ControlPlatform.All
            ? new[] { ControlPlatform.NT8, ControlPlatform.Quantower }
            : new[] { platform };

        foreach (var targetPlatform in targetPlatforms)
        {
            WriteCommand(targetPlatform, action, accountId, reason);
        }
    }

    public void SendCommand(string action, string targetPlatform, string targetAccount = "")
    {
        // Unrecognised action text falls back to ReloadConfig, and matching ignores case.
        if (!Enum.TryParse<ControlCommandAction>(action, true, out var parsedAction))
            parsedAction = ControlCommandAction.ReloadConfig;
        var platform = ParsePlatform(targetPlatform);
        SendCommand(parsedAction, platform, targetAccount, "Control Center");
    }

    private bool ShouldSuppressEmergencyCommand(
        ControlCommandAction action,
        ControlPlatform platform,
        string accountId,
        string reason)
    {
        var throttleKey = EmergencyCommandThrottleKey(action, platform, accountId, reason);
        if (string.IsNullOrWhiteSpace(throttleKey))
            return false;

        var now = DateTime.UtcNow.Ticks;
        lock (_recentCommandLock)
        {
            // A suppressed call leaves the stored time unchanged, so the window runs from the last
            // sent command. With sends at 0 ms and 1000 ms, the second is dropped, and one at 1600
            // ms goes through.
            if (_recentEmergencyCommands.TryGetValue(throttleKey, out var previous)
                && now - previous < TimeSpan.FromMilliseconds(EmergencyCommandCooldownMs).Ticks)
            {
                return true;
            }

            _recentEmergencyCommands[throttleKey] = now;
            return false;
        }
    }

    internal static string EmergencyCommandThrottleKey(
        ControlCommandAction action,
        ControlPlatform platform,
        string accountId,
        string reason)
    {
        // Only these cases get a key, and an empty key means no throttling. FlattenAll and
        // CancelAllOrders are throttled only when aimed at All, and the account variants are
        // throttled per platform and account.
        if (action == ControlCommandAction.SynchronizeMismatch)
            return CommandThrottleKeys.MismatchSync(platform.ToString(), accountId, reason);

        if (platform == ControlPlatform.All
            && (action == ControlCommandAction.FlattenAll || action == ControlCommandAction.CancelAllOrders))
        {
            return $"all-emergency|{action}";
        }

        if (action == ControlCommandAction.FlattenAccount || action == ControlCommandAction.CancelAccountOrders)
        {
            return $"account-emergency|{action}|{platform}|{accountId ?? string.Empty}";
        }

        return string.Empty;
    }

    private static ControlPlatform ParsePlatform(string value)
    {
        if (string.Equals(value, "ALL", StringComparison.OrdinalIgnoreCase))
            return ControlPlatform.All;
        // Unknown or empty text becomes All, so a bad platform name sends to both platforms.
        return Enum.TryParse<ControlPlatform>(value, true, out var platform) ? platform : ControlPlatform.All;
    }

    private void WriteCommand(ControlPlatform platform, ControlCommandAction action, string accountId, string reason)
    {
        if (!CommandDirectories.TryGetValue(platform, out var commandDirectory))
            return;

        try
        {
            Directory.CreateDirectory(commandDirectory);
            var command = new ControlCommand
            {
                CommandId = Guid.NewGuid().ToString("N"),
                CreatedUtcTicks = DateTime.UtcNow.Ticks,
                Platform = platform,
                Action = action,
                AccountID = accountId ?? string.Empty,
                Reason = reason ?? string.Empty
            };

            var json = JsonSerializer.Serialize(command, _jsonOptions);
            // Ticks plus a GUID keep names unique even for commands created in the same tick.
            var commandFileName = $"cmd_{DateTime.UtcNow.Ticks}_{Guid.NewGuid():N}.json";
            var finalPath = Path.Combine(commandDirectory, commandFileName);
            var tmpPath = finalPath + ".tmp";

            WriteCommandFileWithRetry(tmpPath, finalPath, json);
        }
        catch (Exception ex)
        {
            AppLog.Write("CommandService failed to write command: " + ex);
            Sentry.SentrySdk.CaptureException(ex);
        }
    }

    private static void WriteCommandFileWithRetry(string tmpPath, string finalPath, string json)
    {
        Exception? lastEx = null;
        for (var attempt = 0; attempt < 3; attempt++)
        {
            try
            {
                File.WriteAllText(tmpPath, json);
                // The JSON appears under its final .json name only after it has been fully written
                // to the .tmp file, and an existing file is overwritten.
                File.Move(tmpPath, finalPath, true);
                return;
            }
            catch (IOException ex)
            {
                lastEx = ex;
            }
            catch (UnauthorizedAccessException ex)
            {
                lastEx = ex;
            }

            // Removes any partial .tmp file, then waits 50, 100 and then 150 ms, including once
            // more after the last attempt before the throw. Other exception types skip the retries
            // and go straight to WriteCommand's catch.
            TryDelete(tmpPath);
            System.Threading.Thread.Sleep(50 * (attempt + 1));
        }

        throw new IOException("Failed to write control command after retries.", lastEx);
    }

    private static void TryDelete(string path)
    {
        try { if (File.Exists(path)) File.Delete(path); } catch { }
    }
}
