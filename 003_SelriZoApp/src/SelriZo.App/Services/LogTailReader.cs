using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SelriZo.App.Services;

/// <summary>Reads the end of a log file that its writer may still hold open.</summary>
public static class LogTailReader
{
    /// <summary>The last <paramref name="maxLines"/> lines found within the last <paramref name="maxBytes"/> bytes of the file.</summary>
    public static string ReadTail(string path, int maxLines, int maxBytes)
    {
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        // For a 10,000-byte file with maxBytes 4,096, reading starts at byte 5,904.
        var start = Math.Max(0, stream.Length - maxBytes);
        stream.Seek(start, SeekOrigin.Begin);
        using var reader = new StreamReader(stream, Encoding.UTF8, true);
        var lines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n').ToList();

        // Reading from the middle of the file starts inside a line: drop that part line.
        if (start > 0 && lines.Count > 1)
            lines.RemoveAt(0);
        // A trailing newline leaves an empty last entry. It is dropped so it does not take one of
        // the maxLines slots.
        if (lines.Count > 0 && lines[^1].Length == 0)
            lines.RemoveAt(lines.Count - 1);

        // If fewer than maxLines lines remain, all of them are returned.
        return string.Join(Environment.NewLine, lines.Skip(Math.Max(0, lines.Count - maxLines)));
    }
}
