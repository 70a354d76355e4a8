using System;
using System.IO;
using System.Text.RegularExpressions;

namespace SelriZo.Shared
{
    /// <summary>Reads the symbol map the Control Center saves ({Mappings:[{FromPlatform, FromConnection, From, ToPlatform, To}]}).</summary>
    public static class SelriZoSymbolMaps
    {
        private static readonly Regex RowRegex = new Regex(@"\{[^{}]*\}", RegexOptions.Compiled);

        /// <summary>
        /// The target symbol of the first row that maps <paramref name="symbol"/> between the two platforms
        /// (a row's connection matches when either side leaves it empty); the symbol unchanged otherwise.
        /// </summary>
        public static string Resolve(string fromPlatform, string fromConnection, string toPlatform, string symbol)
        {
            if (string.IsNullOrWhiteSpace(symbol)) return symbol ?? string.Empty;

            string json;
            try
            {
                string path = SelriZoPaths.SymbolMapPath;
                if (!File.Exists(path)) return symbol;
                json = SharedFileReader.ReadAllText(path);
            }
            catch (Exception)
            {
                return symbol;
            }

            int mappings = json.IndexOf("\"Mappings\"", StringComparison.OrdinalIgnoreCase);
            if (mappings < 0) return symbol;

            foreach (Match row in RowRegex.Matches(json.Substring(mappings)))
            {
                string rowConnection = TradeMessageJson.GetString(row.Value, "FromConnection");
                string to = TradeMessageJson.GetString(row.Value, "To").Trim();
                if (to.Length > 0 &&
                    Same(TradeMessageJson.GetString(row.Value, "FromPlatform"), fromPlatform) &&
                    Same(TradeMessageJson.GetString(row.Value, "ToPlatform"), toPlatform) &&
                    Same(TradeMessageJson.GetString(row.Value, "From"), symbol) &&
                    (string.IsNullOrWhiteSpace(rowConnection) || string.IsNullOrWhiteSpace(fromConnection) || Same(rowConnection, fromConnection)))
                {
                    return to;
                }
            }

            return symbol;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals((a ?? string.Empty).Trim(), (b ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
