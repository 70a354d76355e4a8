using System;
using System.Globalization;
using System.Text;

namespace SelriZo.Shared
{
    /// <summary>
    /// Reads money strings that may use either '.' or ',' as the decimal
    /// separator, as produced by machines running different cultures.
    ///
    /// Ignores currency symbols, spaces and other non-numeric characters;
    /// '-', '−' or '(' mark a negative value. When a single separator could be
    /// either a group or a decimal separator, the culture's group separator
    /// decides and the out WasAmbiguous flag is set.
    /// </summary>
    public static class FlexibleNumberParser
    {
        public static bool TryParse(string text, CultureInfo culture, out double value)
        {
            bool ambiguous;
            return TryParse(text, culture, out value, out ambiguous);
        }

        /// <summary>
        /// <paramref name="wasAmbiguous"/> is true when a single separator followed by
        /// exactly three digits ("1.000" / "1,000") could be read either way and was
        /// resolved by the culture's group separator.
        /// </summary>
        public static bool TryParse(string text, CultureInfo culture, out double value, out bool wasAmbiguous)
        {
            value = 0;
            wasAmbiguous = false;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            bool negative = false;
            StringBuilder digits = new StringBuilder(text.Length);
            foreach (char ch in text)
            {
                if (ch >= '0' && ch <= '9')
                {
                    digits.Append(ch);
                    continue;
                }

                if (ch == '.' || ch == ',')
                {
                    digits.Append(ch);
                    continue;
                }

                if (ch == '-' || ch == '−' || ch == '(')
                {
                    negative = true;
                    continue;
                }

                // currency symbols, spaces, NBSP thousands separators, "%",
                // signs-as-text: all outside the number core and ignorable.
            }

            string core = digits.ToString().Trim('.', ',');
            if (core.Length == 0)
            {
                return false;
            }

            int lastDot = core.LastIndexOf('.');
            int lastComma = core.LastIndexOf(',');
            string normalized;
            if (lastDot >= 0 && lastComma >= 0)
            {
                // Both separators: the LATER one is the decimal point
                // (en-US "1,234.50", de-DE "1.234,50").
                normalized = lastDot > lastComma
                    ? core.Replace(",", string.Empty)
                    : core.Replace(".", string.Empty).Replace(',', '.');
            }
            else if (lastDot >= 0 || lastComma >= 0)
            {
                char sep = lastDot >= 0 ? '.' : ',';
                int sepIndex = lastDot >= 0 ? lastDot : lastComma;
                int occurrences = 0;
                foreach (char c in core)
                {
                    if (c == sep)
                    {
                        occurrences++;
                    }
                }

                int fractional = core.Length - sepIndex - 1;
                bool isGroup;
                if (occurrences > 1)
                {
                    // "1.000.000" cannot be a decimal point: thousands.
                    isGroup = true;
                }
                else if (fractional == 3 && sepIndex > 0 && sepIndex <= 3 && core[0] != '0')
                {
                    // "1.000" / "1,000": equally plausible as 1000 or 1.000.
                    // The culture's group separator decides.
                    wasAmbiguous = true;
                    isGroup = (culture ?? CultureInfo.InvariantCulture).NumberFormat.NumberGroupSeparator == sep.ToString();
                }
                else
                {
                    // "1.50", "0.000", "12345,5": a decimal separator.
                    isGroup = false;
                }

                normalized = isGroup ? core.Replace(sep.ToString(), string.Empty) : core.Replace(sep, '.');
            }
            else
            {
                normalized = core;
            }

            double magnitude;
            if (!double.TryParse(normalized, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out magnitude))
            {
                return false;
            }

            value = negative ? -magnitude : magnitude;
            return true;
        }
    }
}
