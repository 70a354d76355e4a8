/*
 * Defines the order event passed between the two trading hosts, with a regex-based JSON writer and
 * reader for it. Serialize writes the twelve fields in a fixed order on one line, escaping strings
 * and turning non-finite doubles into 0. Deserialize checks only the outer braces, then pulls each
 * field by name through GetString. An absent or malformed field becomes an empty string, 0 or an
 * enum fallback rather than an error. The same getters also read other flat JSON, such as the
 * symbol map rows. A name is looked up anywhere in the text, and its first match wins.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SelriZo.Shared
{
    /// <summary>One order event on the named pipes between the NT8 add-on and Quantower.</summary>
    public sealed class TradeMessage
    {
        public string MessageID { get; set; } = string.Empty;
        /// <summary>
        /// Deserialize falls back to HEARTBEAT when the name is missing or unknown, so a message
        /// without Action decodes as a heartbeat.
        /// </summary>
        public OrderAction Action { get; set; }
        public string LeaderOrderID { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;

        /// <summary>BUY, SELL or FLAT.</summary>
        public string Side { get; set; } = string.Empty;

        public double Quantity { get; set; }
        /// <summary>
        /// Deserialize falls back to MARKET when the name is missing or unknown.
        /// </summary>
        public TargetOrderType OrderType { get; set; }
        public double LimitPrice { get; set; }
        public double StopPrice { get; set; }

        /// <summary>The leader's OCO / bracket parent id.</summary>
        public string ParentLeaderOrderID { get; set; } = string.Empty;

        /// <summary>The leader's signed net position.</summary>
        public double PositionSizeSync { get; set; }

        /// <summary>UTC ticks when the message was made.</summary>
        public long TimestampTicks { get; set; }
    }

    /// <summary>
    /// Hand-written JSON for the pipes and the shared files: no serializer dependency inside NinjaTrader.
    /// The readers take flat "name": value pairs as System.Text.Json writes them (indented or not, enums as strings).
    /// </summary>
    public static class TradeMessageJson
    {
        public static string Serialize(TradeMessage message)
        {
            // Deserialize accepts "{}" and turns it into a message of default values.
            if (message == null) return "{}";
            StringBuilder sb = new StringBuilder(384);
            sb.Append('{');
            Append(sb, "MessageID", message.MessageID).Append(',');
            // Enums are written by name, which ParseEnum reads back in any case.
            Append(sb, "Action", message.Action.ToString()).Append(',');
            Append(sb, "LeaderOrderID", message.LeaderOrderID).Append(',');
            Append(sb, "Instrument", message.Instrument).Append(',');
            Append(sb, "Side", message.Side).Append(',');
            Append(sb, "Quantity", message.Quantity).Append(',');
            Append(sb, "OrderType", message.OrderType.ToString()).Append(',');
            Append(sb, "LimitPrice", message.LimitPrice).Append(',');
            Append(sb, "StopPrice", message.StopPrice).Append(',');
            Append(sb, "ParentLeaderOrderID", message.ParentLeaderOrderID).Append(',');
            Append(sb, "PositionSizeSync", message.PositionSizeSync).Append(',');
            Append(sb, "TimestampTicks", message.TimestampTicks);
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>Reads one pipe line; throws FormatException when the line is not a JSON object.</summary>
        public static TradeMessage Deserialize(string json)
        {
            string text = (json ?? string.Empty).Trim();
            // Only the outer braces are checked, so "{ }" or "{x}" passes and yields a message of
            // defaults.
            if (text.Length < 2 || text[0] != '{' || text[text.Length - 1] != '}')
            {
                throw new FormatException("Trade message is not a JSON object.");
            }

            return new TradeMessage
            {
                MessageID = GetString(text, "MessageID"),
                Action = ParseEnum(GetString(text, "Action"), OrderAction.HEARTBEAT),
                LeaderOrderID = GetString(text, "LeaderOrderID"),
                Instrument = GetString(text, "Instrument"),
                Side = GetString(text, "Side"),
                Quantity = GetDouble(text, "Quantity"),
                OrderType = ParseEnum(GetString(text, "OrderType"), TargetOrderType.MARKET),
                LimitPrice = GetDouble(text, "LimitPrice"),
                StopPrice = GetDouble(text, "StopPrice"),
                ParentLeaderOrderID = GetString(text, "ParentLeaderOrderID"),
                PositionSizeSync = GetDouble(text, "PositionSizeSync"),
                TimestampTicks = GetLong(text, "TimestampTicks")
            };
        }

        /// <summary>The first value named <paramref name="name"/>: a string unescaped, any other literal as written; empty when absent or null.</summary>
        public static string GetString(string json, string name)
        {
            Match match = FindValue(json, name);
            if (!match.Success) return string.Empty;
            // A quoted value has its escapes decoded. A bare literal such as 12.5, -3 or true is
            // returned as written for the numeric and bool getters to parse.
            if (match.Groups["str"].Success) return Unescape(match.Groups["str"].Value);
            string literal = match.Groups["lit"].Value;
            // JSON null reads as empty, so callers cannot tell null from a missing name or an
            // empty string.
            return literal == "null" ? string.Empty : literal;
        }

        public static double GetDouble(string json, string name)
        {
            double value;
            // Invariant culture means 12.5 parses the same on any machine. A quoted "12.5" also
            // parses because GetString strips the quotes, while an empty or non-numeric value
            // gives 0.
            return double.TryParse(GetString(json, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0d;
        }

        public static long GetLong(string json, string name)
        {
            string text = GetString(json, name);
            long value;
            // Integer text parses directly. A form such as 1.5E+3 or 12.9 goes through double and
            // is truncated toward zero (12.9 gives 12), and the range check keeps a number like
            // 1e30 at 0.
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) return value;
            double number;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) &&
                number >= long.MinValue && number <= long.MaxValue ? (long)number : 0L;
        }

        public static bool GetBool(string json, string name)
        {
            // Only the text true, in any case and quoted or not, counts. A value of 1, yes, null
            // or a missing name gives false.
            return string.Equals(GetString(json, name), "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Enum by name (any case) or by defined number; the fallback otherwise.</summary>
        public static T ParseEnum<T>(string value, T fallback) where T : struct
        {
            T parsed;
            // Enum.TryParse also accepts numbers and comma lists. IsDefined then sends "99" or a
            // combination that is not itself a member to the fallback.
            if (string.IsNullOrWhiteSpace(value) || !Enum.TryParse(value.Trim(), true, out parsed) || !Enum.IsDefined(typeof(T), parsed))
            {
                return fallback;
            }

            return parsed;
        }

        public static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length + 8);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else sb.Append(c);
                        break;
                }
            }

            return sb.ToString();
        }

        public static StringBuilder Append(StringBuilder sb, string name, string value)
        {
            // The name is written unescaped, so a name must not contain quotes or backslashes.
            return sb.Append('"').Append(name).Append("\":\"").Append(Escape(value ?? string.Empty)).Append('"');
        }

        public static StringBuilder Append(StringBuilder sb, string name, long value)
        {
            return sb.Append('"').Append(name).Append("\":").Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public static StringBuilder Append(StringBuilder sb, string name, int value)
        {
            return sb.Append('"').Append(name).Append("\":").Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public static StringBuilder Append(StringBuilder sb, string name, double value)
        {
            // The "R" format writes digits that parse back to the same double, possibly in
            // exponent form such as 1E+20, which GetDouble accepts.
            return sb.Append('"').Append(name).Append("\":").Append(JsonNumberSafety.Finite(value).ToString("R", CultureInfo.InvariantCulture));
        }

        private static Match FindValue(string json, string name)
        {
            if (string.IsNullOrEmpty(json) || string.IsNullOrEmpty(name)) return Match.Empty;
            // Matches the quoted name in any case, then a colon with optional whitespace. The
            // value is either a quoted string that may hold escaped quotes (str) or a run up to
            // whitespace, a comma, } or ] (lit). The quotes around the name keep "From" from
            // matching "FromPlatform".
            return Regex.Match(json,
                "\"" + Regex.Escape(name) + "\"\\s*:\\s*(?:\"(?<str>(?:\\\\.|[^\"\\\\])*)\"|(?<lit>[^\\s,}\\]]+))",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        private static string Unescape(string value)
        {
            if (value.IndexOf('\\') < 0) return value;
            StringBuilder sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                // A lone backslash at the end is kept as it is.
                if (c != '\\' || i + 1 >= value.Length)
                {
                    sb.Append(c);
                    continue;
                }

                char next = value[++i];
                switch (next)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        int code;
                        if (i + 4 < value.Length && int.TryParse(value.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        {
                            sb.Append((char)code);
                            i += 4;
                        }
                        else
                        {
                            sb.Append("\\u");
                        }
                        break;
                    // Any other escaped character stands for itself: \" gives ", \\ gives \ and \/
                    // gives /.
                    default: sb.Append(next); break;
                }
            }

            return sb.ToString();
        }
    }

    public static class JsonNumberSafety
    {
        /// <summary>NaN and infinities have no JSON number form: they are written as 0.</summary>
        public static double Finite(double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value) ? 0d : value;
        }
    }
}
