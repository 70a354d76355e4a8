/*
 * Loads and saves three JSON config files (NT8, Quantower and a symbol map) with lenient enum and
 * number parsing. Reads share the file and retry on I/O errors, and writes go to a unique temp
 * file that is then moved over the target. The NT8 and Quantower configs also have cached getters
 * under one lock, keyed on last-write time and length, which keep the last good snapshot after a
 * failed load and back off for two seconds. Load failures are logged, sent to Sentry and returned
 * as a default object plus an error string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using SelriZo.App.Models;
using SelriZo.Shared;

namespace SelriZo.App.Services;

public class ConfigService
{
    private readonly string _configDir;
    private readonly string _nt8ConfigPath;
    private readonly string _qtConfigPath;
    private readonly string _symbolMapPath;
    /// <summary>
    /// These options are shared by all reads and writes: indented output, case-insensitive names,
    /// enums as strings, and numbers accepted from JSON strings or as NaN/Infinity literals.
    /// </summary>
    private readonly JsonSerializerOptions _jsonOptions;
    private Nt8ConfigFile? _cachedNt8;
    /// <summary>
    /// Holds the last-write UTC ticks and byte length of the NT8 file at the last successful load;
    /// any difference on the next call forces a reparse.
    /// </summary>
    private (long ticks, long length) _cachedNt8Stamp;
    /// <summary>
    /// After a failed reload, the cached getters keep returning the old snapshot for this long
    /// before touching the disk again.
    /// </summary>
    private static readonly long CacheRetryDelayTicks = TimeSpan.FromSeconds(2).Ticks;
    private QuantowerConfigFile? _cachedQt;
    private (long ticks, long length) _cachedQtStamp;
    /// <summary>
    /// A cached getter will not retry a failed NT8 load before this UTC tick; zero means no
    /// backoff.
    /// </summary>
    private long _nt8RetryAfterUtcTicks;
    private long _qtRetryAfterUtcTicks;
    /// <summary>
    /// One lock covers both caches, so the two cached getters and InvalidateCache serialize against
    /// each other.
    /// </summary>
    private readonly object _cacheLock = new();

    public ConfigService()
    {
        _configDir = SelriZoPaths.ConfigDirectory;
        _nt8ConfigPath = SelriZoPaths.Nt8ConfigPath;
        _qtConfigPath = SelriZoPaths.QuantowerConfigPath;
        _symbolMapPath = SelriZoPaths.SymbolMapPath;
        _jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
            Converters = { new JsonStringEnumConverter() },
            NumberHandling = JsonNumberHandling.AllowReadingFromString |
                             JsonNumberHandling.AllowNamedFloatingPointLiterals
        };
        // The folder is created here only; the write helpers do not create missing directories
        // themselves.
        Directory.CreateDirectory(_configDir);
    }

    public Nt8ConfigFile LoadNt8Config()
    {
        // The error is discarded, so a failed parse yields the same default object as a missing
        // file.
        TryLoadNt8Config(out var config, out _);
        return config;
    }

    public bool TryLoadNt8Config(out Nt8ConfigFile config, out string error)
    {
        error = string.Empty;
        config = new Nt8ConfigFile();

        // A missing file is not an error: the method returns true with a fresh default config.
        if (!File.Exists(_nt8ConfigPath))
            return true;

        try
        {
            var json = ReadAllTextWithRetry(_nt8ConfigPath);
            config = JsonSerializer.Deserialize<Nt8ConfigFile>(json, _jsonOptions) ?? new Nt8ConfigFile();
            // A null list from the JSON is replaced so callers can iterate without null checks.
            config.Followers ??= new List<Nt8FollowerConfigRow>();
            // Empty or legacy Documents-based runtime paths are rewritten to the current defaults
            // as soon as the config is loaded.
            NormalizeNt8RuntimePaths(config);
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Write("LoadNt8Config failed: " + ex);
            Sentry.SentrySdk.CaptureException(ex);
            config = new Nt8ConfigFile();
            // The error holds only the file name and the exception message; the full exception
            // went to the log.
            error = Path.GetFileName(_nt8ConfigPath) + ": " + ex.Message;
            return false;
        }
    }

    public bool SaveNt8Config(Nt8ConfigFile config)
    {
        try
        {
            // Normalizing before serializing migrates legacy paths on disk as well, and it mutates
            // the caller's object.
            NormalizeNt8RuntimePaths(config);
            var json = JsonSerializer.Serialize(config, _jsonOptions);
            WriteAllTextAtomicWithRetry(_nt8ConfigPath, json);
            // Both caches are cleared, not just NT8, so the next cached read of either file
            // reparses from disk.
            InvalidateCache();
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Write("SaveNt8Config failed: " + ex);
            Sentry.SentrySdk.CaptureException(ex);
            return false;
        }
    }

    /// <summary>
    /// The return value is not null despite the nullable type, because a failed first load caches a
    /// default object.
    /// </summary>
    public Nt8ConfigFile? GetNt8ConfigCached()
    {
        lock (_cacheLock)
        {
            // The stamp is taken before the read; if the file changes in between, the stored stamp
            // is older than the content, which only costs one extra reparse later.
            var stamp = GetFileStamp(_nt8ConfigPath);
            if (_cachedNt8 is not null && stamp.ticks == _cachedNt8Stamp.ticks && stamp.length == _cachedNt8Stamp.length)
                return _cachedNt8;

            // If the config file cannot be read, keep the last successfully parsed NT8 config
            // and retry after a short interval instead of replacing it with an empty object.
            var nowTicks = DateTime.UtcNow.Ticks;
            // Within the backoff window the old snapshot is returned without reading the file,
            // even if its stamp changed.
            if (_cachedNt8 is not null && nowTicks < _nt8RetryAfterUtcTicks)
                return _cachedNt8;

            // On failure the stored stamp is left unchanged, so the mismatch persists and the load
            // is retried once the backoff expires.
            if (TryLoadNt8Config(out var config, out _))
            {
                _cachedNt8 = config;
                _cachedNt8Stamp = stamp;
            }
            else
            {
                // With no earlier snapshot, the default object from the failed load is cached; its
                // stamp stays unset, so a later call still retries.
                if (_cachedNt8 is null)
                    _cachedNt8 = config;
                // For example, a failure at tick T blocks reloads until T + 20,000,000 ticks,
                // which is 2 s.
                _nt8RetryAfterUtcTicks = nowTicks + CacheRetryDelayTicks;
            }
            return _cachedNt8;
        }
    }

    public QuantowerConfigFile? GetQuantowerConfigCached()
    {
        lock (_cacheLock)
        {
            // This follows the same stamp, backoff and fallback rules as the NT8 getter, using the
            // Quantower file's own stamp and retry time.
            var stamp = GetFileStamp(_qtConfigPath);
            if (_cachedQt is not null && stamp.ticks == _cachedQtStamp.ticks && stamp.length == _cachedQtStamp.length)
                return _cachedQt;

            var nowTicks = DateTime.UtcNow.Ticks;
            if (_cachedQt is not null && nowTicks < _qtRetryAfterUtcTicks)
                return _cachedQt;

            if (TryLoadQuantowerConfig(out var config, out _))
            {
                _cachedQt = config;
                _cachedQtStamp = stamp;
            }
            else
            {
                if (_cachedQt is null)
                    _cachedQt = config;
                _qtRetryAfterUtcTicks = nowTicks + CacheRetryDelayTicks;
            }
            return _cachedQt;
        }
    }

    /// <summary>Clears the in-memory snapshot; the next read forces a disk load.</summary>
    public void InvalidateCache()
    {
        lock (_cacheLock)
        {
            // Both snapshots are dropped together, so the next call to either cached getter loads
            // from disk.
            _cachedNt8 = null;
            _cachedQt = null;
            _nt8RetryAfterUtcTicks = 0;
            _qtRetryAfterUtcTicks = 0;
        }
    }

    private static (long ticks, long length) GetFileStamp(string path)
    {
        try
        {
            var info = new FileInfo(path);
            // A missing file gives (0, -1) and an error gives (0, -2). Neither can equal a real
            // stamp, so appearing, vanishing or becoming unreadable counts as a change, while a
            // file that stays missing keeps matching its cached (0, -1).
            return info.Exists ? (info.LastWriteTimeUtc.Ticks, info.Length) : (0L, -1L);
        }
        catch
        {
            return (0L, -2L);
        }
    }

    private static void NormalizeNt8RuntimePaths(Nt8ConfigFile config)
    {
        config.AuditLogPath = NormalizePath(config.AuditLogPath, SelriZoPaths.Nt8LogPath);
        config.StatusOutputPath = NormalizePath(config.StatusOutputPath, SelriZoPaths.Nt8StatusPath);
        config.CommandDirectory = NormalizePath(config.CommandDirectory, SelriZoPaths.Nt8CommandDirectory);
    }

    private static string NormalizePath(string? configuredPath, string currentDefaultPath)
    {
        // For example, null, whitespace or a path under Documents\SelriZo becomes the default, and
        // any other path is kept as written.
        return string.IsNullOrWhiteSpace(configuredPath) || IsLegacyDocumentsPath(configuredPath)
            ? currentDefaultPath
            : configuredPath;
    }

    private static bool IsLegacyDocumentsPath(string path)
    {
        var legacyBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SelriZo");
        // The separator suffix stops a sibling such as Documents\SelriZoOther from matching; both
        // comparisons ignore case.
        return path.StartsWith(legacyBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
               || path.Equals(legacyBase, StringComparison.OrdinalIgnoreCase);
    }

    public QuantowerConfigFile LoadQuantowerConfig()
    {
        TryLoadQuantowerConfig(out var config, out _);
        return config;
    }

    public bool TryLoadQuantowerConfig(out QuantowerConfigFile config, out string error)
    {
        error = string.Empty;
        config = new QuantowerConfigFile();

        // Unlike the NT8 loader, no path normalization is applied to Quantower configs.
        if (!File.Exists(_qtConfigPath))
            return true;

        try
        {
            var json = ReadAllTextWithRetry(_qtConfigPath);
            config = JsonSerializer.Deserialize<QuantowerConfigFile>(json, _jsonOptions) ?? new QuantowerConfigFile();
            config.Followers ??= new List<QuantowerFollowerConfigRow>();
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Write("LoadQuantowerConfig failed: " + ex);
            Sentry.SentrySdk.CaptureException(ex);
            config = new QuantowerConfigFile();
            error = Path.GetFileName(_qtConfigPath) + ": " + ex.Message;
            return false;
        }
    }

    public bool SaveQuantowerConfig(QuantowerConfigFile config)
    {
        try
        {
            var json = JsonSerializer.Serialize(config, _jsonOptions);
            WriteAllTextAtomicWithRetry(_qtConfigPath, json);
            InvalidateCache();
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Write("SaveQuantowerConfig failed: " + ex);
            Sentry.SentrySdk.CaptureException(ex);
            return false;
        }
    }

    public SymbolMapConfigFile LoadSymbolMap()
    {
        TryLoadSymbolMap(out var config, out _);
        return config;
    }

    public bool TryLoadSymbolMap(out SymbolMapConfigFile config, out string error)
    {
        error = string.Empty;
        config = new SymbolMapConfigFile();

        if (!File.Exists(_symbolMapPath))
            return true;

        try
        {
            var json = ReadAllTextWithRetry(_symbolMapPath);
            config = JsonSerializer.Deserialize<SymbolMapConfigFile>(json, _jsonOptions) ?? new SymbolMapConfigFile();
            config.Mappings ??= new List<SymbolMapRow>();
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Write("LoadSymbolMap failed: " + ex);
            Sentry.SentrySdk.CaptureException(ex);
            config = new SymbolMapConfigFile();
            error = Path.GetFileName(_symbolMapPath) + ": " + ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Unlike the other saves, this does not call InvalidateCache, because the symbol map has no
    /// cache in this class.
    /// </summary>
    public bool SaveSymbolMap(SymbolMapConfigFile config)
    {
        try
        {
            var json = JsonSerializer.Serialize(config, _jsonOptions);
            WriteAllTextAtomicWithRetry(_symbolMapPath, json);
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Write("SaveSymbolMap failed: " + ex);
            Sentry.SentrySdk.CaptureException(ex);
            return false;
        }
    }

    private static string ReadAllTextWithRetry(string path)
    {
        Exception? lastEx = null;
        for (var attempt = 0; attempt < 5; attempt++)
        {
            try
            {
                // ReadWrite and Delete sharing lets the read open the file while another process
                // holds it for writing or is replacing it.
                using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                using var sr = new StreamReader(fs);
                return sr.ReadToEnd();
            }
            catch (IOException ex)
            {
                lastEx = ex;
            }
            catch (UnauthorizedAccessException ex)
            {
                lastEx = ex;
            }

            // The backoff is linear (50, 100, 150, 200 and 250 ms, 750 ms in all). Only I/O and
            // access errors are retried; any other exception propagates at once.
            System.Threading.Thread.Sleep(50 * (attempt + 1));
        }

        // The last caught failure becomes the InnerException; the TryLoad methods catch this and
        // report its message.
        throw new IOException("Failed to read config file after retries: " + path, lastEx);
    }

    private static void WriteAllTextAtomicWithRetry(string path, string json)
    {
        Exception? lastEx = null;
        for (var attempt = 0; attempt < 5; attempt++)
        {
            // A fresh GUID per attempt keeps this temp file from colliding with a leftover from an
            // earlier try or with a concurrent writer.
            var tmpPath = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            try
            {
                File.WriteAllText(tmpPath, json);
                // The target is replaced by a move with overwrite instead of being written in
                // place, so it is not left holding a partly written file.
                File.Move(tmpPath, path, true);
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

            // This is reached only after a caught failure, and it removes the temp file so retries
            // leave no .tmp files behind.
            TryDelete(tmpPath);
            System.Threading.Thread.Sleep(50 * (attempt + 1));
        }

        throw new IOException("Failed to write config file after retries: " + path, lastEx);
    }

    private static void TryDelete(string path)
    {
        // Cleanup errors are ignored so they cannot replace the original write failure.
        try { if (File.Exists(path)) File.Delete(path); } catch { }
    }
}
