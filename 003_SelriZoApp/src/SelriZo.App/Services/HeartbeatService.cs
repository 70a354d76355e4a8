/*
 * Publishes whether trade copying is switched on, both as a persisted flag in copy-state.json and
 * as a heartbeat file holding the active state and a UTC tick timestamp. The flag lives in a
 * static field shared by all instances. The constructor loads it from disk, writes a heartbeat at
 * once, then rewrites it every second from a timer. SetCopyingActive is the entry point for a
 * change: it updates the flag, saves it and writes a heartbeat immediately rather than waiting for
 * the next tick. Dispose stops the timer and leaves a final inactive heartbeat behind.
 */
using System;
using System.IO;
using System.Threading;
using SelriZo.Shared;

namespace SelriZo.App.Services
{
    public sealed class HeartbeatService : IDisposable
    {
        private readonly Timer _timer;
        private int _disposed;
        /// <summary>
        /// Stored as an int so Volatile reads and writes can share it between the timer thread and
        /// callers; it starts at 1 and stays 1 when copy-state.json does not exist.
        /// </summary>
        private static int _isCopyingActive = 1;

        public static bool IsCopyingActive
        {
            get => Volatile.Read(ref _isCopyingActive) == 1;
            set => Volatile.Write(ref _isCopyingActive, value ? 1 : 0);
        }

        public HeartbeatService()
        {
            // The flag is loaded first so that the very first heartbeat already reports the saved
            // state.
            LoadCopyingState();

            Directory.CreateDirectory(SelriZoPaths.StatusDirectory);
            WriteHeartbeat(IsCopyingActive);
            // Due time and period are both 1000 ms, so the first timed write follows the immediate
            // one by a second.
            _timer = new Timer(_ => WriteHeartbeat(IsCopyingActive), null, 1000, 1000);
        }

        private static void LoadCopyingState()
        {
            string statePath = Path.Combine(SelriZoPaths.ConfigDirectory, "copy-state.json");
            try
            {
                if (File.Exists(statePath))
                {
                    string json = ReadAllTextWithRetry(statePath);
                    IsCopyingActive = TradeMessageJson.GetBool(json, "CopyingActive");
                }
            }
            catch (Exception ex)
            {
                // Fail safe: when the state file cannot be read, copying must stay OFF.
                IsCopyingActive = false;
                AppLog.Write($"HeartbeatService failed to load copy-state.json. Copying was disabled for safety: {ex.Message}");
            }
        }

        public static void SaveCopyingState()
        {
            try
            {
                string statePath = Path.Combine(SelriZoPaths.ConfigDirectory, "copy-state.json");
                Directory.CreateDirectory(SelriZoPaths.ConfigDirectory);
                
                var json = "{\"CopyingActive\":" + (IsCopyingActive ? "true" : "false") + "}";
                WriteAllTextAtomicWithRetry(statePath, json);
            }
            catch (Exception ex)
            {
                // A failed save is only logged, so the in-memory flag and the file can differ
                // until the next successful save.
                AppLog.Write($"HeartbeatService failed to save copy-state.json: {ex.Message}");
            }
        }

        public static void SetCopyingActive(bool isActive)
        {
            IsCopyingActive = isActive;
            SaveCopyingState();
            // Uses the passed value rather than rereading the field, so this heartbeat matches
            // this call even if another thread changes the flag meanwhile.
            WriteHeartbeat(isActive);
        }

        private static void WriteHeartbeat(bool isActive)
        {
            try
            {
                var heartbeat = new ControlCenterHeartbeat
                {
                    IsActive = isActive,
                    TimestampUtcTicks = DateTime.UtcNow.Ticks
                };
                string json = ControlCenterSimpleJson.SerializeHeartbeat(heartbeat);
                WriteAllTextAtomicWithRetry(SelriZoPaths.HeartbeatPath, json);
            }
            catch (Exception ex)
            {
                AppLog.Write($"HeartbeatService failed: {ex.Message}");
            }
        }

        private static string ReadAllTextWithRetry(string path)
        {
            Exception? last = null;
            // Five attempts, waiting 50, 100, 150, 200 and 250 ms after each failure (750 ms in
            // all), before the last error is wrapped and thrown; only IO and access errors are
            // retried.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    // FileShare.ReadWrite and Delete let another process keep the file open, or
                    // replace it, while it is being read.
                    using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                    using var reader = new StreamReader(stream);
                    return reader.ReadToEnd();
                }
                catch (IOException ex) { last = ex; }
                catch (UnauthorizedAccessException ex) { last = ex; }
                Thread.Sleep(50 * (i + 1));
            }
            throw new IOException("Failed to read heartbeat state after retries.", last);
        }

        private static void WriteAllTextAtomicWithRetry(string path, string json)
        {
            Exception? last = null;
            for (int i = 0; i < 5; i++)
            {
                // Each attempt writes to a fresh temp name beside the target and then moves it
                // over the target, so the target is replaced by a complete file rather than
                // written in place.
                string tempPath = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
                try
                {
                    File.WriteAllText(tempPath, json);
                    File.Move(tempPath, path, overwrite: true);
                    return;
                }
                catch (IOException ex)
                {
                    last = ex;
                }
                catch (UnauthorizedAccessException ex)
                {
                    last = ex;
                }
                // The temp file of a failed attempt is removed before the wait; TryDelete swallows
                // its own errors so cleanup cannot end the retry loop.
                TryDelete(tempPath);
                Thread.Sleep(50 * (i + 1));
            }
            throw new IOException("Failed to write heartbeat file after retries.", last);
        }

        private static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            // Only the first call proceeds; later calls return at once.
            if (Interlocked.Exchange(ref _disposed, 1) == 1)
            {
                return;
            }

            // Waits for a tick under way, so that the inactive heartbeat is the last one written.
            using (var ticksDone = new ManualResetEvent(false))
            {
                _timer.Dispose(ticksDone);
                ticksDone.WaitOne();
            }
            WriteHeartbeat(false);
        }
    }
}
