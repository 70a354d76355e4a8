using System;

namespace SelriZo.App.Services
{
    /// <summary>
    /// Decides whether a server-supplied installer URL may be opened with <c>UseShellExecute=true</c>.
    ///
    /// A compromised origin, a stale non-TLS mirror, or a tampered response must not be able to make
    /// the client launch an arbitrary <c>file://</c>, <c>ws://</c>, <c>mailto:</c>, UNC or attacker host.
    /// The client only ever follows an installer URL on a trusted domain over HTTPS;
    /// anything else falls back to the public <c>https://vendor.example/changelog</c> page.
    /// </summary>
    public static class UpdateUrlPolicy
    {
        public const string TrustedDomain = "vendor.example";
        public const string FallbackUrl = "https://vendor.example/changelog";

        /// <summary>
        /// Resolves a server-supplied installer URL into something safe to open.
        ///
        /// An empty value means the fallback page, relative paths are appended to the API base URL,
        /// and anything else must be an absolute HTTPS URL on a trusted domain.
        /// </summary>
        /// <param name="installerUrl">The raw value from the update response; may be null.</param>
        /// <param name="apiBaseUrl">The configured API base URL, used to resolve relative paths and
        /// to build the host allowlist so a dev or staging build still works.</param>
        /// <param name="resolvedUrl">The URL that is safe to open. Never empty: falls back to
        /// <see cref="FallbackUrl"/> whenever the server value is missing or not trustworthy.</param>
        /// <returns>True when the value was empty or passed validation. False when it was not
        /// trustworthy; <paramref name="resolvedUrl"/> then holds the fallback.</returns>
        public static bool TryResolve(string? installerUrl, string apiBaseUrl, out string resolvedUrl)
        {
            // Set before any return, so every false path leaves the fallback in resolvedUrl.
            resolvedUrl = FallbackUrl;
            string candidate = (installerUrl ?? string.Empty).Trim();

            // An empty value uses the fallback page; a relative path is appended to the API base.
            if (candidate.Length == 0)
            {
                return true;
            }
            // A value starting with "//" is not treated as a path; it goes through the absolute
            // checks below instead of being appended to the base.
            if (candidate.StartsWith("/", StringComparison.Ordinal) &&
                !candidate.StartsWith("//", StringComparison.Ordinal))
            {
                // A base ending in "/" plus "/dl/x" joins with a single slash. With an empty base,
                // the bare path that remains fails one of the checks below.
                candidate = (apiBaseUrl ?? string.Empty).TrimEnd('/') + candidate;
            }

            if (!Uri.TryCreate(candidate, UriKind.Absolute, out Uri? uri))
            {
                return false;
            }

            // Only https is opened: http, file, ws, mailto, data and UNC forms are all rejected.
            if (!string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // https://trusted@evil.example has host evil.example but looks trustworthy to a reader.
            if (!string.IsNullOrEmpty(uri.UserInfo))
            {
                return false;
            }

            if (!IsTrustedHost(uri.Host, apiBaseUrl))
            {
                return false;
            }

            // AbsoluteUri is the normalized form of the parsed URL, not the raw server string.
            resolvedUrl = uri.AbsoluteUri;
            return true;
        }

        /// <summary>
        /// The trusted domain itself (and its subdomains) is trusted, plus the configured API
        /// base host so a dev or staging build keeps working. Nothing else.
        /// </summary>
        public static bool IsTrustedHost(string host, string apiBaseUrl)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                return false;
            }

            if (host.Equals(TrustedDomain, StringComparison.OrdinalIgnoreCase) ||
                host.EndsWith("." + TrustedDomain, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // The API host is added only when the base itself is HTTPS, and only as an exact match
            // without subdomains. A missing or non-HTTPS base adds nothing.
            return Uri.TryCreate(apiBaseUrl, UriKind.Absolute, out Uri? api) &&
                   string.Equals(api.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) &&
                   host.Equals(api.Host, StringComparison.OrdinalIgnoreCase);
        }
    }
}
