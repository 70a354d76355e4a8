using System;
using System.Globalization;
using System.IO;

namespace SelriZo.Shared
{
    /// <summary>
    /// Where the Control Center, the NT8 add-on and the Quantower plug-in meet:
    /// one SelriZo folder under the user's local application data.
    /// </summary>
    public static class SelriZoPaths
    {
        /// <summary>
        /// This is used when SELRIZO_API_BASE_URL is unset or blank.
        /// </summary>
        public const string DefaultApiBaseUrl = "https://vendor.example/";

        /// <summary>
        /// Create makes the local application data folder if it is missing, but not the SelriZo
        /// folder beneath it. Every path here is recomputed on each access.
        /// </summary>
        public static string Root => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "SelriZo");

        public static string ConfigDirectory => Path.Combine(Root, "config");
        public static string StatusDirectory => Path.Combine(Root, "status");
        /// <summary>
        /// This is private because callers reach only the per-host subfolders nt8 and quantower.
        /// </summary>
        private static string CommandsDirectory => Path.Combine(Root, "commands");
        public static string LogDirectory => Path.Combine(Root, "logs");
        public static string LicenseDirectory => Path.Combine(Root, "license");
        public static string JournalDirectory => Path.Combine(Root, "journal");

        public static string LicensePath => Path.Combine(LicenseDirectory, "license.json");
        public static string AgreementPath => Path.Combine(ConfigDirectory, "agreement.json");
        public static string Nt8ConfigPath => Path.Combine(ConfigDirectory, "nt8-config.json");
        public static string QuantowerConfigPath => Path.Combine(ConfigDirectory, "quantower-config.json");
        public static string SymbolMapPath => Path.Combine(ConfigDirectory, "symbol-map.json");
        public static string NewsCalendarCachePath => Path.Combine(ConfigDirectory, "news-calendar-cache.json");

        public static string Nt8StatusPath => Path.Combine(StatusDirectory, "nt8-status.json");
        public static string Nt8AlertsPath => Path.Combine(StatusDirectory, "nt8-alerts.json");
        public static string Nt8CommandAckPath => Path.Combine(StatusDirectory, "nt8-command-acks.json");
        public static string QuantowerStatusPath => Path.Combine(StatusDirectory, "quantower-status.json");
        public static string QuantowerAlertsPath => Path.Combine(StatusDirectory, "quantower-alerts.json");
        public static string QuantowerCommandAckPath => Path.Combine(StatusDirectory, "quantower-command-acks.json");
        public static string HeartbeatPath => Path.Combine(StatusDirectory, "control-center-heartbeat.json");
        public static string NewsEventsPath => Path.Combine(StatusDirectory, "news-events.json");

        public static string Nt8CommandDirectory => Path.Combine(CommandsDirectory, "nt8");
        public static string QuantowerCommandDirectory => Path.Combine(CommandsDirectory, "quantower");

        public static string Nt8LogPath => Path.Combine(LogDirectory, "nt8-copier.log");
        public static string Nt8BootstrapLogPath => Path.Combine(LogDirectory, "nt8-bootstrap.log");
        public static string QuantowerLogPath => Path.Combine(LogDirectory, "quantower-copier.log");

        /// <summary>The vendor's API address, ending in '/'; SELRIZO_API_BASE_URL points it elsewhere.</summary>
        public static string ApiBaseUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("SELRIZO_API_BASE_URL");
                if (string.IsNullOrWhiteSpace(url))
                {
                    url = DefaultApiBaseUrl;
                }

                url = url.Trim();
                return url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/";
            }
        }

        /// <summary>The file of today (local date) for a log path: logs/nt8-copier.log -> logs/nt8-copier-2026-12-10.log.</summary>
        public static string DailyLogPath(string path)
        {
            // A blank or null path falls back to the NT8 copier log.
            if (string.IsNullOrWhiteSpace(path))
            {
                path = Nt8LogPath;
            }

            // A root or bare path has no directory, so the dated name is then returned on its own.
            string directory = Path.GetDirectoryName(path) ?? string.Empty;
            // The date is local, so the file name changes at local midnight, not at UTC midnight.
            string name = Path.GetFileNameWithoutExtension(path) + "-" +
                DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + Path.GetExtension(path);
            return Path.Combine(directory, name);
        }
    }
}
