using System;
using System.Collections.Generic;

namespace SelriZo.App.Services
{
    /// <summary>
    /// Builds an AccountID-keyed dictionary from follower config rows.
    /// First row wins on duplicate keys (defensive against corrupt configs).
    /// </summary>
    public static class FollowerLookup
    {
        /// <summary>
        /// Keys are trimmed and compared case-insensitively. Null rows and blank keys are skipped,
        /// a null sequence gives an empty dictionary, and TryAdd keeps the first row for a repeated
        /// key.
        /// </summary>
        public static Dictionary<string, T> Build<T>(IEnumerable<T> rows, Func<T, string> keySelector)
        {
            var dict = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
            if (rows == null) return dict;
            foreach (var row in rows)
            {
                if (row == null) continue;
                var key = keySelector(row);
                if (string.IsNullOrWhiteSpace(key)) continue;
                dict.TryAdd(key.Trim(), row);
            }
            return dict;
        }
    }
}
