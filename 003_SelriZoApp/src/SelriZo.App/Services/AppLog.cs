/*
 * Appends timestamped lines and full exception dumps to two log files under the shared log
 * directory. Each call recreates the directory if needed and swallows any failure, so a logging
 * problem is not raised to the caller.
 */
using System;
using System.IO;
using System.Text;
using SelriZo.Shared;

namespace SelriZo.App.Services;

public static class AppLog
{
    /// <summary>
    /// An expression-bodied property, so the name is passed through DailyLogPath again on every
    /// access rather than being fixed once.
    /// </summary>
    public static string LogPath => SelriZoPaths.DailyLogPath(Path.Combine(SelriZoPaths.LogDirectory, "control-center-winui.log"));
    public static string CrashPath => SelriZoPaths.DailyLogPath(Path.Combine(SelriZoPaths.LogDirectory, "control-center-crash.log"));

    public static void Write(string message)
    {
        try
        {
            Directory.CreateDirectory(SelriZoPaths.LogDirectory);
            File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " | " + message + Environment.NewLine, Encoding.UTF8);
        }
        catch
        {
        }
    }

    public static void WriteCrash(Exception exception)
    {
        try
        {
            Directory.CreateDirectory(SelriZoPaths.LogDirectory);
            File.AppendAllText(CrashPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + Environment.NewLine + exception + Environment.NewLine, Encoding.UTF8);
        }
        catch
        {
        }
    }
}
