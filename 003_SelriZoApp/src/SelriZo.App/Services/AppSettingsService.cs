/*
 * Stores two app preferences, the theme and whether to check for updates at startup, in a JSON
 * file in the config directory. Each getter re-reads the file on every access and falls back to a
 * default when it cannot get a value. Each setter rewrites both values, reading the stored value
 * of the other so one change keeps the other. Theme text is reduced to three names, which map to
 * ElementTheme.
 */
using System;
using System.IO;
using System.Text.Json;
using Microsoft.UI.Xaml;
using SelriZo.Shared;

namespace SelriZo.App.Services;

public sealed class AppSettingsService
{
    /// <summary>
    /// These are the only theme names; every stored or returned theme passes through
    /// NormalizeTheme.
    /// </summary>
    private const string SystemTheme = "System";
    private const string DarkTheme = "Dark";
    private const string LightTheme = "Light";

    private readonly string _settingsPath;

    public AppSettingsService()
    {
        _settingsPath = Path.Combine(SelriZoPaths.ConfigDirectory, "app-settings.json");
    }

    public string CurrentTheme
    {
        // A missing file, a missing AppTheme key, or any read or parse error yields System.
        get
        {
            try
            {
                if (File.Exists(_settingsPath))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(_settingsPath));
                    if (doc.RootElement.TryGetProperty("AppTheme", out var themeProp))
                        return NormalizeTheme(themeProp.GetString());
                }
            }
            catch (Exception ex)
            {
                AppLog.Write("[AppSettingsService] Load app theme failed: " + ex.Message);
            }

            return SystemTheme;
        }
    }

    public bool CheckForUpdatesOnStartup
    {
        // Returns true when the file or key is absent, and also when the value is not a JSON
        // boolean, because GetBoolean then throws into the catch.
        get
        {
            try
            {
                if (File.Exists(_settingsPath))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(_settingsPath));
                    if (doc.RootElement.TryGetProperty("CheckForUpdatesOnStartup", out var checkUpdatesProp))
                        return checkUpdatesProp.GetBoolean();
                }
            }
            catch (Exception ex)
            {
                AppLog.Write("[AppSettingsService] Load update check flag failed: " + ex.Message);
            }

            return true;
        }
    }

    /// <summary>Saves the theme; false when the settings file could not be written.</summary>
    public bool SetTheme(string theme)
    {
        var normalized = NormalizeTheme(theme);
        // Passes the currently stored update flag so that saving the theme does not reset it.
        if (!SaveSettings(normalized, CheckForUpdatesOnStartup))
            return false;
        AppLog.Write($"[AppSettingsService] App theme saved: {normalized}. Restart required to apply.");
        return true;
    }

    public void SetCheckForUpdatesOnStartup(bool enable)
    {
        // Failures are logged only inside SaveSettings, and the caller is not told about them.
        if (SaveSettings(CurrentTheme, enable))
            AppLog.Write($"[AppSettingsService] CheckForUpdatesOnStartup saved: {enable}");
    }

    private bool SaveSettings(string theme, bool checkUpdates)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_settingsPath)!);
            // The file is rewritten with exactly these two keys, and their names match what the
            // getters look up.
            var settings = new { AppTheme = theme, CheckForUpdatesOnStartup = checkUpdates };
            var json = JsonSerializer.Serialize(settings, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(_settingsPath, json);
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Write("[AppSettingsService] Save app settings failed: " + ex);
            return false;
        }
    }

    public static ElementTheme ToElementTheme(string? theme)
    {
        return NormalizeTheme(theme) switch
        {
            DarkTheme => ElementTheme.Dark,
            LightTheme => ElementTheme.Light,
            _ => ElementTheme.Default
        };
    }

    private static string NormalizeTheme(string? theme)
    {
        // Matching ignores case: "dark" becomes Dark, while null, empty or other text such as
        // "Blue" becomes System.
        if (string.Equals(theme, DarkTheme, StringComparison.OrdinalIgnoreCase)) return DarkTheme;
        if (string.Equals(theme, LightTheme, StringComparison.OrdinalIgnoreCase)) return LightTheme;
        return SystemTheme;
    }
}
