/*
 * Builds a diagnostic ZIP in a support folder under the app root and can upload it to the backend
 * as base64 inside a JSON body. CreateBundle reads the stored license key and the user profile
 * path once into a RedactionContext. It passes that context through AddDirectory and AddFile to
 * every entry and to AddManifest, so all text in the bundle is scrubbed against the same values.
 * SubmitBugOnlineAsync runs CreateBundle on a thread-pool thread, enforces a size cap, then posts
 * the file. A file that cannot be read is logged and left out rather than stopping the bundle.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using SelriZo.Shared;

namespace SelriZo.App.Services;

public sealed class SupportBundleService
{
    /// <summary>
    /// Text files larger than this (64 MiB, 67,108,864 bytes) are copied raw instead of redacted,
    /// because redaction reads the whole file into one string.
    /// </summary>
    private const long MaxRedactedFileBytes = 64L * 1024 * 1024;

    /// <summary>
    /// One static client shared by every instance; relative request paths such as api/submit-bug
    /// resolve against this BaseAddress.
    /// </summary>
    private static readonly HttpClient _httpClient = new HttpClient
    {
        BaseAddress = new Uri(SelriZoPaths.ApiBaseUrl)
    };

    public string CreateBundle()
    {
        var supportDirectory = Path.Combine(SelriZoPaths.Root, "support");
        Directory.CreateDirectory(supportDirectory);
        // Local time at one-second resolution in yyyyMMdd-HHmmss form, which makes bundle names
        // sort by creation time.
        var stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss");
        var bundlePath = Path.Combine(supportDirectory, $"selrizo-support-{stamp}.zip");
        var redaction = new RedactionContext(
            ReadStoredLicenseKey(),
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));

        // The using disposes the archive when the method ends, which writes the ZIP's central
        // directory; the file at the returned path is only complete after that.
        using var archive = ZipFile.Open(bundlePath, ZipArchiveMode.Create);
        // Only the logs directory is filtered by age; status and config files are included
        // whatever their age.
        AddDirectory(archive, SelriZoPaths.LogDirectory, "logs", redaction, filterRecentOnly: true);
        AddDirectory(archive, SelriZoPaths.StatusDirectory, "status", redaction);
        AddDirectory(archive, SelriZoPaths.ConfigDirectory, "config", redaction);
        AddManifest(archive, redaction);

        return bundlePath;
    }

    public async Task<string> SubmitBugOnlineAsync(string email, string description)
    {
        // 1. Compress all logs and configs into a local bundle ZIP in the background
        var bundlePath = await Task.Run(() => CreateBundle());
        var bundleInfo = new FileInfo(bundlePath);

        // The cap applies to the compressed ZIP: 25 MiB is 26,214,400 bytes. The message uses
        // integer division, so a 30,000,000-byte bundle reports 28 MB.
        if (bundleInfo.Length > 25L * 1024 * 1024)
        {
            throw new InvalidOperationException($"Support bundle size ({bundleInfo.Length / 1048576} MB) exceeds 25 MB limit. Please click 'Create Local ZIP' and email the ZIP to support@helpdesk.example.");
        }

        var zipBytes = File.ReadAllBytes(bundlePath);
        // Base64 grows the data by about a third, so a 24 MB ZIP becomes roughly 32 MB of JSON
        // string held in memory.
        var zipBase64 = Convert.ToBase64String(zipBytes);

        // 2. Build JSON payload with license and machine details
        var license = SelriZoLicense.Validate();
        var payload = new
        {
            email = email,
            description = description,
            licenseKey = license.Email,
            plan = license.Plan,
            machineId = SelriZoLicense.GetMachineHash(),
            version = SelriZoInfo.Version,
            filename = Path.GetFileName(bundlePath),
            zipBase64 = zipBase64
        };

        var jsonContent = JsonSerializer.Serialize(payload);
        using var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

        // A non-success status is not thrown by PostAsync itself; the body is read first so the
        // failure branch can include the server's text.
        var response = await _httpClient.PostAsync("api/submit-bug", content);
        var resultJson = await response.Content.ReadAsStringAsync();

        if (response.IsSuccessStatusCode)
        {
            // Try to parse the ticket ID back from the backend response
            try
            {
                // A body that fails to parse, lacks ticketId, or holds a blank or non-string value
                // falls through to the generic success message.
                using var doc = JsonDocument.Parse(resultJson);
                if (doc.RootElement.TryGetProperty("ticketId", out var ticketProp))
                {
                    var ticketId = ticketProp.GetString();
                    if (!string.IsNullOrWhiteSpace(ticketId))
                    {
                        return $"Support bundle uploaded successfully. Ticket: {ticketId}";
                    }
                }
            }
            catch
            {
                // Ignore and return default success message
            }
            return "Support bundle uploaded successfully.";
        }
        else
        {
            throw new Exception($"Upload failed: {resultJson}");
        }
    }

    /// <summary>
    /// Opens the bundle's folder in the shell. A path with no directory part returns without doing
    /// anything.
    /// </summary>
    public void OpenBundleFolder(string bundlePath)
    {
        var folder = Path.GetDirectoryName(bundlePath);
        if (string.IsNullOrWhiteSpace(folder))
        {
            return;
        }

        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            FileName = folder,
            UseShellExecute = true
        });
    }

    /// <summary>
    /// Returns an empty string when the key file is missing or cannot be read, so bundle creation
    /// never fails here.
    /// </summary>
    private static string ReadStoredLicenseKey()
    {
        try
        {
            var path = Path.Combine(SelriZoPaths.LicenseDirectory, "key.txt");
            return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }

    private static void AddDirectory(
        ZipArchive archive,
        string sourceDirectory,
        string archiveRoot,
        RedactionContext redaction,
        bool filterRecentOnly = false)
    {
        if (!Directory.Exists(sourceDirectory))
        {
            return;
        }
        // The cutoff is computed once per call. With filterRecentOnly, a file last written 72 or
        // more hours ago is skipped.
        var cutoffDate = DateTime.Now.AddDays(-3);
        foreach (var file in Directory.GetFiles(sourceDirectory, "*", SearchOption.AllDirectories))
        {
            if (filterRecentOnly && File.GetLastWriteTime(file) < cutoffDate)
            {
                continue;
            }
            if (SupportBundleRedactor.IsExcludedFile(file))
            {
                continue;
            }

            // Converts separators so a Windows path like sub\app.log becomes the ZIP-style entry
            // logs/sub/app.log.
            var relative = Path.GetRelativePath(sourceDirectory, file).Replace('\\', '/');
            AddFile(archive, file, $"{archiveRoot}/{relative}", redaction);
        }
    }

    private static void AddFile(
        ZipArchive archive,
        string sourcePath,
        string entryName,
        RedactionContext redaction)
    {
        try
        {
            // The broad sharing flags allow reading files that the running app still holds open
            // for writing or deleting.
            using var input = new FileStream(
                sourcePath,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read | FileShare.Write | FileShare.Delete);
            if (SupportBundleRedactor.IsTextFile(sourcePath)
                && input.Length <= MaxRedactedFileBytes)
            {
                string text;
                // The reader detects encoding from a byte-order mark and falls back to UTF-8.
                // leaveOpen lets the input stream be disposed by its own using.
                using (var reader = new StreamReader(input, Encoding.UTF8, true, 81920, leaveOpen: true))
                {
                    text = reader.ReadToEnd();
                }

                var redacted = SupportBundleRedactor.Redact(
                    text,
                    redaction.LicenseKey,
                    redaction.UserProfilePath);
                using var target = archive.CreateEntry(
                    entryName,
                    CompressionLevel.Fastest).Open();
                // UTF8Encoding(false) writes no byte-order mark. The manifest writer uses
                // Encoding.UTF8, which does write one.
                using var writer = new StreamWriter(target, new UTF8Encoding(false));
                writer.Write(redacted);
            }
            else
            {
                using var target = archive.CreateEntry(
                    entryName,
                    CompressionLevel.Fastest).Open();
                input.CopyTo(target);
            }
        }
        catch (Exception ex)
        {
            // A support bundle is diagnostic evidence, never a reason to crash
            // the app.
            AppLog.Write($"Support bundle skipped file '{sourcePath}': {ex.Message}");
        }
    }

    private static void AddManifest(ZipArchive archive, RedactionContext redaction)
    {
        // The root path goes through the same redaction so a home folder under the user profile is
        // not exposed in the manifest.
        var manifest = new StringBuilder()
            .Append("CreatedLocal=").AppendLine(DateTime.Now.ToString("o"))
            .Append("SelriZoHome=")
            .AppendLine(SupportBundleRedactor.Redact(
                SelriZoPaths.Root,
                redaction.LicenseKey,
                redaction.UserProfilePath))
            .Append("MachineHash=").AppendLine(SelriZoLicense.GetMachineHash())
            .Append("AppVersion=").AppendLine(SelriZoInfo.Version)
            .Append("Redacted=license key, Windows user profile path; agreement.json excluded")
            .AppendLine()
            .ToString();
        using var target = archive.CreateEntry("manifest.txt", CompressionLevel.Fastest).Open();
        using var writer = new StreamWriter(target, Encoding.UTF8);
        writer.Write(manifest);
    }

    /// <summary>
    /// Carries the two values redacted from every text entry and from the manifest root path.
    /// </summary>
    private sealed record RedactionContext(string LicenseKey, string UserProfilePath);
}
