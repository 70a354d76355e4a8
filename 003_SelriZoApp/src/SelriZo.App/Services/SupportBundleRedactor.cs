using System;
using System.IO;
using System.Text.RegularExpressions;
using SelriZo.Shared;

namespace SelriZo.App.Services;

/// <summary>
/// What a support bundle leaves out or masks: the signed user agreement is not shipped, and in text files the stored
/// licence key and e-mail addresses are masked the way LicenseKeyMask masks a key for the logs; the user's profile
/// folder is replaced by %USERPROFILE%.
/// </summary>
public static class SupportBundleRedactor
{
    private const string UserProfilePlaceholder = "%USERPROFILE%";

    private static readonly string[] TextExtensions = { ".log", ".txt", ".json", ".jsonl", ".csv", ".xml", ".ini", ".config" };

    private static readonly Regex EmailPattern = new(@"[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}", RegexOptions.Compiled);

    public static bool IsExcludedFile(string path)
    {
        return string.Equals(Path.GetFileName(path), Path.GetFileName(SelriZoPaths.AgreementPath), StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsTextFile(string path)
    {
        return Array.Exists(TextExtensions, extension => string.Equals(Path.GetExtension(path), extension, StringComparison.OrdinalIgnoreCase));
    }

    public static string Redact(string text, string licenseKey, string userProfilePath)
    {
        if (string.IsNullOrEmpty(text))
            return text ?? string.Empty;

        var key = (licenseKey ?? string.Empty).Trim();
        if (key.Length > 0)
            text = text.Replace(key, LicenseKeyMask.Mask(key), StringComparison.Ordinal);

        text = EmailPattern.Replace(text, match => LicenseKeyMask.Mask(match.Value));

        var profile = (userProfilePath ?? string.Empty).TrimEnd('\\', '/');
        if (profile.Length > 1)
        {
            // Config files hold the path JSON-escaped (C:\\Users\\name).
            text = text.Replace(profile.Replace("\\", "\\\\"), UserProfilePlaceholder, StringComparison.OrdinalIgnoreCase)
                       .Replace(profile, UserProfilePlaceholder, StringComparison.OrdinalIgnoreCase);
        }

        return text;
    }
}
