/*
 * Keeps a local file of upcoming USD economic news events that other components read. A timer
 * calls FetchAndProcessNewsAsync at startup and then hourly. It downloads the weekly calendar
 * JSON, stores it as a raw cache, and falls back to that cache when the download fails.
 * ProcessCalendarJson keeps only USD events of High or Medium impact with a readable date, and
 * writes them with UTC times to the events file. When no data is usable, WriteEmptyEvents keeps an
 * existing non-empty events file and otherwise writes an empty array; all file writes of one
 * instance go through _lock and a temp-file-then-move write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SelriZo.Shared;

namespace SelriZo.App.Services
{
    public class NewsService : IDisposable
    {
        private readonly HttpClient _httpClient;
        private readonly string _cachePath;
        private readonly string _eventsPath;
        private readonly Timer _timer;
        /// <summary>
        /// Serializes cache and events-file access between the timer's fetches and any direct calls
        /// to FetchAndProcessNewsAsync on this instance.
        /// </summary>
        private readonly object _lock = new object();

        public NewsService()
        {
            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.Add("User-Agent", "SelriZoNewsFilter/1.0");
            // Bounds each download to 15 seconds, so a hung request ends long before the next
            // hourly tick.
            _httpClient.Timeout = TimeSpan.FromSeconds(15);
            
            _cachePath = SelriZoPaths.NewsCalendarCachePath;
            _eventsPath = SelriZoPaths.NewsEventsPath;

            // Schedule timer to run immediately at startup, and then every 1 hour
            _timer = new Timer(OnTimerTick, null, TimeSpan.Zero, TimeSpan.FromHours(1));
        }

        /// <summary>The weekly economic calendar; SELRIZO_NEWS_URL points it elsewhere.</summary>
        private static string CalendarUrl
        {
            // Read on every fetch, so a changed environment variable takes effect at the next
            // tick; a blank value uses the built-in address.
            get
            {
                string? url = Environment.GetEnvironmentVariable("SELRIZO_NEWS_URL");
                return string.IsNullOrWhiteSpace(url) ? "https://nfs.faireconomy.media/ff_calendar_thisweek.json" : url.Trim();
            }
        }

        private void OnTimerTick(object? state)
        {
            // The task is discarded; the method catches the errors of its download, cache and
            // processing steps itself.
            _ = FetchAndProcessNewsAsync();
        }

        public async Task FetchAndProcessNewsAsync()
        {
            bool success = false;
            // Holds either the downloaded text or, after a failure, the cached text;
            // ProcessCalendarJson gets whichever is set.
            string json = "";

            try
            {
                AppLog.Write("[NewsService] Fetching weekly calendar from Forex Factory...");
                json = await _httpClient.GetStringAsync(CalendarUrl);
                
                // A blank response is not cached and is handled like a failed download.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    lock (_lock)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(_cachePath)!);
                        // The raw feed is cached before filtering, so a later fallback can
                        // reprocess it even if processing fails now.
                        WriteAllTextAtomic(_cachePath, json);
                    }
                    success = true;
                    AppLog.Write("[NewsService] Weekly news calendar successfully downloaded and cached.");
                }
            }
            catch (Exception ex)
            {
                AppLog.Write($"[NewsService] Download failed: {ex.Message}. Falling back to local cache.");
            }

            // Fallback to local cache if download failed
            if (!success)
            {
                lock (_lock)
                {
                    if (File.Exists(_cachePath))
                    {
                        try
                        {
                            // The cache is read only when the download failed. With no cache and
                            // no download, success stays false and the empty-events path runs.
                            json = File.ReadAllText(_cachePath);
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            AppLog.Write($"[NewsService] Failed to read cached calendar: {ex.Message}");
                        }
                    }
                }
            }

            if (success && !string.IsNullOrWhiteSpace(json))
            {
                ProcessCalendarJson(json);
            }
            else
            {
                // Write empty array if we have no data and no cache
                WriteEmptyEvents();
            }
        }

        private void ProcessCalendarJson(string json)
        {
            try
            {
                // Case-insensitive matching lets the feed's keys bind to RawNewsEvent's properties
                // whatever their casing.
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                var rawEvents = JsonSerializer.Deserialize<List<RawNewsEvent>>(json, options);
                // A JSON literal null deserializes to null and is handled as no data; malformed
                // JSON throws instead and reaches the catch below.
                if (rawEvents == null)
                {
                    WriteEmptyEvents();
                    return;
                }

                var filteredEvents = new List<SimpleNewsEvent>();

                foreach (var ev in rawEvents)
                {
                    // Filters in three steps: currency USD, impact High or Medium (both
                    // case-insensitive), and a date that parses with the invariant culture. An
                    // entry failing any step is dropped without a log line.
                    if (string.Equals(ev.country, "USD", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.Equals(ev.impact, "High", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(ev.impact, "Medium", StringComparison.OrdinalIgnoreCase))
                        {
                            if (DateTimeOffset.TryParse(ev.date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedDate))
                            {
                                // The time is converted to UTC and written with a Z suffix, so
                                // 08:30 at offset -04:00 becomes 12:30:00Z. A date without an
                                // offset is taken in the local time zone by DateTimeOffset
                                // parsing.
                                filteredEvents.Add(new SimpleNewsEvent
                                {
                                    Time = parsedDate.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
                                    Impact = ev.impact,
                                    Currency = ev.country.ToUpperInvariant(),
                                    Title = ev.title
                                });
                            }
                        }
                    }
                }

                // Relaxed escaping writes characters such as & or accented letters in titles as
                // they are, instead of as escape sequences.
                var outputJson = JsonSerializer.Serialize(filteredEvents, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

                lock (_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_eventsPath)!);
                    // A successful parse with no matching events still overwrites the file here
                    // with an empty list; the keep-existing check applies only in
                    // WriteEmptyEvents.
                    WriteAllTextAtomic(_eventsPath, outputJson);
                }

                AppLog.Write($"[NewsService] Normalized and saved {filteredEvents.Count} news events to news-events.json.");
            }
            catch (Exception ex)
            {
                AppLog.Write($"[NewsService] Error processing calendar JSON: {ex.Message}");
                // Any parse or write failure falls back to the keep-or-empty rule.
                WriteEmptyEvents();
            }
        }

        private void WriteEmptyEvents()
        {
            try
            {
                lock (_lock)
                {
                    // Keep the last known-good events when no usable data is available.
                    if (ShouldKeepExistingEvents(_eventsPath))
                    {
                        AppLog.Write("[NewsService] No new calendar data; keeping the existing news-events.json.");
                        return;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(_eventsPath)!);
                    WriteAllTextAtomic(_eventsPath, "[]");
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true only when the file exists and NewsEventCache.Parse yields a non-null result
        /// with at least one entry. A missing, empty or unreadable file returns false, so it gets
        /// replaced with an empty array.
        /// </summary>
        internal static bool ShouldKeepExistingEvents(string eventsPath)
        {
            try
            {
                if (!File.Exists(eventsPath))
                {
                    return false;
                }

                string existing = SharedFileReader.ReadAllText(eventsPath);
                var parsed = NewsEventCache.Parse(existing);
                return parsed is { Count: > 0 };
            }
            catch
            {
                return false;
            }
        }

        internal static void WriteAllTextAtomic(string path, string content)
        {
            // The temp name is unique per call and sits beside the target, and the move replaces
            // the target only after the whole content has been written.
            string tempPath = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            try
            {
                File.WriteAllText(tempPath, content);
                File.Move(tempPath, path, overwrite: true);
            }
            catch
            {
                // Clean up the orphaned temp file so it does not accumulate
                // across repeated failures (e.g. a locked destination file).
                try
                {
                    if (File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }
                }
                catch
                {
                }

                // The original exception is rethrown after cleanup, so callers still see the
                // failure.
                throw;
            }
        }

        public void Dispose()
        {
            // The timer is disposed before the client, so no new tick starts after the client is
            // gone.
            _timer?.Dispose();
            _httpClient?.Dispose();
        }

        private class RawNewsEvent
        {
            public string title { get; set; } = "";
            public string country { get; set; } = "";
            public string date { get; set; } = "";
            public string impact { get; set; } = "";
        }

        private class SimpleNewsEvent
        {
            public string Time { get; set; } = "";
            public string Impact { get; set; } = "";
            public string Currency { get; set; } = "";
            public string Title { get; set; } = "";
        }
    }
}
