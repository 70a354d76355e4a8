using System;

namespace SelriZo.Shared
{
    /// <summary>
    /// Decides whether a failed ATAS Send() should be retried, and how to guard
    /// against an ambiguous outcome.
    /// </summary>
    public static class PlaceRetryPolicy
    {
        /// <summary>True when the failure may have been already-processed (timeout).</summary>
        public static bool IsAmbiguous(string resultText)
        {
            string text = (resultText ?? string.Empty).ToLowerInvariant();
            return text.Contains("timeout") ||
                   text.Contains("timed out") ||
                   text.Contains("time out");
        }

        /// <summary>True for definite transient failures safe to retry.</summary>
        public static bool IsDefiniteTransient(string resultText)
        {
            string text = (resultText ?? string.Empty).ToLowerInvariant();
            return text.Contains("market is currently closed") ||
                   text.Contains("market is closed") ||
                   text.Contains("busy") ||
                   text.Contains("transition state") ||
                   text.Contains("in progress") ||
                   text.Contains("rate limit") ||
                   text.Contains("temporary") ||
                   text.Contains("locked");
        }

        public enum Decision
        {
            /// <summary>Do not retry.</summary>
            NoRetry,

            /// <summary>Retry now.</summary>
            Retry,

            /// <summary>Check for an existing matching order before any retry.</summary>
            CheckExistingThenRetry
        }

        /// <summary>
        /// Combined decision: ambiguous outcomes get an existence check first;
        /// definite transient outcomes retry normally.
        /// </summary>
        public static Decision Decide(string resultText, bool isMarketOrder)
        {
            if (IsAmbiguous(resultText))
            {
                // A timed-out market order may already be filled, so it is not
                // retried to avoid a duplicate order.
                return isMarketOrder ? Decision.NoRetry : Decision.CheckExistingThenRetry;
            }

            return IsDefiniteTransient(resultText) ? Decision.Retry : Decision.NoRetry;
        }
    }
}
