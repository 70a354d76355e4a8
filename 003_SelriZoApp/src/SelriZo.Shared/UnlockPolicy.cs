namespace SelriZo.Shared
{
    /// <summary>
    /// Decides whether a manual Unlock may re-arm copying, or whether a trading
    /// guard still applies.
    /// </summary>
    public static class UnlockPolicy
    {
        /// <summary>Copier guard reason prefix: copy blocked.</summary>
        public const string CopyBlockedPrefix = "Copy blocked:";

        /// <summary>
        /// True when a disabled account may be re-armed by Unlock.
        /// Copy blocks and news lockouts stay locked. A null/empty reason on a
        /// disabled account is blocked (never unlock without knowing why it locked).
        /// </summary>
        public static bool GrantsRiskOverride(bool wasDisabled, string disableReason)
        {
            if (!wasDisabled)
            {
                return false;
            }

            string reason = (disableReason ?? string.Empty).Trim();
            if (reason.Length == 0)
            {
                return false;
            }

            if (reason.StartsWith(CopyBlockedPrefix, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (reason.StartsWith("News filter active:", System.StringComparison.OrdinalIgnoreCase)
                || reason.StartsWith("Auto-flatten before news:", System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }
    }
}
