namespace SelriZo.App.Services
{
    /// <summary>
    /// Masks a stored license key before it is written to the support log.
    ///
    /// The key is a credential for the licensing API and the log ships inside support exports,
    /// so the full value must never be written. The last four characters and the length are
    /// enough to tell two keys apart when reading a log.
    /// </summary>
    public static class LicenseKeyMask
    {
        /// <summary>Returns asterisks, the last four characters and the length of the key; short keys are fully hidden.</summary>
        public static string Mask(string? key)
        {
            string value = (key ?? string.Empty).Trim();
            if (value.Length == 0)
            {
                return "(empty)";
            }

            // Keys of 8 characters or fewer show only asterisks, since their last four would
            // reveal half or more of the key.
            if (value.Length <= 8)
            {
                return new string('*', value.Length);
            }

            // A 20-character key becomes "****...abcd (20 chars)". The fixed four asterisks do not
            // reveal the length; only the suffix does.
            return new string('*', 4) + "..." + value.Substring(value.Length - 4) + " (" + value.Length + " chars)";
        }
    }
}
