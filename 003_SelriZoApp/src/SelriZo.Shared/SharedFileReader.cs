/*
 * Reads text files that other processes may hold open, rename or delete, and retries brief IO
 * failures with growing pauses. ReadAllLines splits the text from one such read.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace SelriZo.Shared
{
    /// <summary>Reads files that another SelriZo process may be writing or replacing at the same moment.</summary>
    public static class SharedFileReader
    {
        private const int Attempts = 4;

        public static string ReadAllText(string path)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    // FileShare.ReadWrite and FileShare.Delete let a writer keep the file open or
                    // replace it while this read is in progress.
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    using (var reader = new StreamReader(stream, Encoding.UTF8, true))
                    {
                        return reader.ReadToEnd();
                    }
                }
                catch (IOException) when (attempt < Attempts && File.Exists(path))
                {
                    // Pauses of 25, 50 and 75 ms follow attempts 1 to 3. The filter lets the
                    // fourth failure, or any failure once the file is gone, reach the caller.
                    Thread.Sleep(25 * attempt);
                }
            }
        }

        public static string[] ReadAllLines(string path)
        {
            List<string> lines = new List<string>();
            // Splitting text that has already been read means the shared-mode open happens only
            // once. StringReader ends lines at \n, \r or \r\n.
            using (var reader = new StringReader(ReadAllText(path)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }

            return lines.ToArray();
        }
    }
}
