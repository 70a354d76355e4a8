/*
 * Loads an economic-calendar file holding a JSON array of flat objects, and tests whether now
 * falls within a buffer around a qualifying USD event. The instance IsNear calls Refresh under a
 * lock. Refresh re-reads the file only when its write time or length has changed, or the last load
 * failed. The current list is then passed to the static IsNear outside the lock. Parse uses
 * regexes instead of a JSON parser: it matches brace blocks and pulls the named fields out of each
 * one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SelriZo.Shared
{
    /// <summary>
    /// One economic-calendar event.
    /// </summary>
    public sealed class NewsEventEntry
    {
        public string Impact { get; set; } = string.Empty;
        public string Currency { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// Parse fills this from DateTimeOffset.UtcDateTime, so its Kind is Utc.
        /// </summary>
        public DateTime TimeUtc { get; set; }
    }

    /// <summary>
    /// Parses the published news-events file and applies the news filter.
    /// </summary>
    public sealed class NewsEventCache
    {
        /// <summary>
        /// Matches only brace pairs with no braces inside them, so the fields of a nested object
        /// would be read as a separate block.
        /// </summary>
        private static readonly Regex BlockRegex = new Regex(@"\{[^{}]+\}", RegexOptions.Compiled);
        /// <summary>
        /// Each field pattern captures up to the next double quote and needs at least one
        /// character. An empty value therefore counts as missing, and a value containing an escaped
        /// quote is cut short.
        /// </summary>
        private static readonly Regex CurrencyRegex = new Regex("\"Currency\"\\s*:\\s*\"([^\"]+)\"", RegexOptions.Compiled);
        private static readonly Regex ImpactRegex = new Regex("\"Impact\"\\s*:\\s*\"([^\"]+)\"", RegexOptions.Compiled);
        private static readonly Regex TimeRegex = new Regex("\"Time\"\\s*:\\s*\"([^\"]+)\"", RegexOptions.Compiled);
        private static readonly Regex TitleRegex = new Regex("\"Title\"\\s*:\\s*\"([^\"]+)\"", RegexOptions.Compiled);
        private readonly object sync = new object();
        private bool hasLoaded;
        private long loadedWriteTicks;
        /// <summary>
        /// Starts at -1 so that, together with hasLoaded, the first Refresh cannot be mistaken for
        /// an unchanged file.
        /// </summary>
        private long loadedLength = -1;
        /// <summary>
        /// Refresh replaces this list instead of changing it, which is what lets the instance
        /// IsNear enumerate its snapshot after releasing the lock.
        /// </summary>
        private List<NewsEventEntry> events = new List<NewsEventEntry>();

        public static List<NewsEventEntry> Parse(string json)
        {
            string text = (json ?? string.Empty).Trim();
            // A truncated file lacking its closing bracket yields null, and Refresh keeps the old
            // events in that case. A complete "[]" returns an empty list and does replace them.
            if (text.Length < 2 || text[0] != '[' || text[text.Length - 1] != ']')
            {
                return null;
            }

            List<NewsEventEntry> result = new List<NewsEventEntry>();
            foreach (Match blockMatch in BlockRegex.Matches(text))
            {
                string block = blockMatch.Value;
                Match timeMatch = TimeRegex.Match(block);
                if (!timeMatch.Success)
                {
                    continue;
                }

                DateTimeOffset parsed;
                // A block whose Time is missing or unparseable is dropped whole. A time with no
                // offset is read at the machine's local offset before conversion to UTC.
                if (!DateTimeOffset.TryParse(timeMatch.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                {
                    continue;
                }

                Match currency = CurrencyRegex.Match(block);
                Match impact = ImpactRegex.Match(block);
                Match title = TitleRegex.Match(block);
                result.Add(new NewsEventEntry
                {
                    TimeUtc = parsed.UtcDateTime,
                    Currency = currency.Success ? currency.Groups[1].Value : string.Empty,
                    Impact = impact.Success ? impact.Groups[1].Value : string.Empty,
                    Title = title.Success ? title.Groups[1].Value : string.Empty
                });
            }

            return result;
        }

        public static bool IsNear(IEnumerable<NewsEventEntry> events, string impactThreshold, int bufferMin, DateTime nowUtc, out string newsTitle, out DateTime newsTime)
        {
            newsTitle = string.Empty;
            newsTime = DateTime.MinValue;
            if (events == null)
            {
                return false;
            }

            // A negative buffer becomes zero. For example, with bufferMin 5 and an event at 14:30
            // UTC, times from 14:25 through 14:35 match, both ends included.
            TimeSpan buffer = TimeSpan.FromMinutes(Math.Max(0, bufferMin));
            foreach (NewsEventEntry item in events)
            {
                if (item == null || !string.Equals(item.Currency, "USD", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // High impact always qualifies and Medium qualifies unless the threshold is
                // "HighOnly", compared ignoring case. Any other threshold, including null, admits
                // Medium, and other impact levels never qualify.
                if (!string.Equals(item.Impact, "High", StringComparison.OrdinalIgnoreCase) &&
                    !(!string.Equals(impactThreshold, "HighOnly", StringComparison.OrdinalIgnoreCase) &&
                      string.Equals(item.Impact, "Medium", StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                if (nowUtc < item.TimeUtc - buffer || nowUtc > item.TimeUtc + buffer)
                {
                    continue;
                }

                // Events are scanned in list order, so the first qualifying one is reported, not
                // necessarily the nearest.
                newsTitle = string.IsNullOrEmpty(item.Title) ? "USD Economic News" : item.Title;
                newsTime = item.TimeUtc;
                return true;
            }

            return false;
        }

        public bool IsNear(
            string path,
            string impactThreshold,
            int bufferMin,
            DateTime nowUtc,
            out string newsTitle,
            out DateTime newsTime)
        {
            List<NewsEventEntry> snapshot;
            lock (sync)
            {
                // Refresh and the snapshot read run inside the same lock, so concurrent callers
                // cannot reload the file at the same time.
                Refresh(path);
                snapshot = events;
            }

            return IsNear(snapshot, impactThreshold, bufferMin, nowUtc, out newsTitle, out newsTime);
        }

        /// <summary>
        /// Last refresh error; empty when the file is readable and current.
        /// </summary>
        public string LastError { get; private set; } = string.Empty;

        public int Count
        {
            get { lock (sync) { return events.Count; } }
        }

        private void Refresh(string path)
        {
            try
            {
                // A blank path or a missing file returns early with events and LastError left as
                // they were.
                if (string.IsNullOrWhiteSpace(path))
                {
                    return;
                }

                FileInfo info = new FileInfo(path);
                if (!info.Exists)
                {
                    return;
                }

                long ticks = info.LastWriteTimeUtc.Ticks;
                long length = info.Length;
                // The LastError test forces a re-read after a failed load even when the file is
                // unchanged. A failed parse also leaves loadedWriteTicks untouched, so the next
                // call tries again.
                if (hasLoaded && ticks == loadedWriteTicks && length == loadedLength &&
                    LastError.Length == 0)
                {
                    return;
                }

                // Shared read so the writer can keep replacing the file; a failed
                // parse keeps the previous events.
                string text;
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }

                List<NewsEventEntry> parsed = Parse(text);
                if (parsed == null)
                {
                    LastError = "news-events file is empty or incomplete";
                    return;
                }

                events = parsed;
                hasLoaded = true;
                loadedWriteTicks = ticks;
                loadedLength = length;
                LastError = string.Empty;
            }
            catch (Exception ex)
            {
                // An I/O or other exception keeps the previous events and only records the
                // message.
                LastError = ex.Message;
            }
        }

    }
}
