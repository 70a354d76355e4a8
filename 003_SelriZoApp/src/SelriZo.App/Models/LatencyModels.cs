/*
 * Defines plain display rows for order latency. Every field is a preformatted string that defaults
 * to empty. Each leader row owns a list of follower rows, so a grid can show a leader order with
 * its follower orders nested beneath it.
 */
using System.Collections.Generic;

namespace SelriZo.App.Models
{
    public sealed class LatencyLeaderRow
    {
        public string OrderId { get; set; } = "";
        public string AccountID { get; set; } = "";
        public string Instrument { get; set; } = "";
        public string Platform { get; set; } = "";
        public string FinalState { get; set; } = "";
        public string OrderTime { get; set; } = "";
        public string OrderTimeOnly { get; set; } = "";
        public string OrderDateOnly { get; set; } = "";
        /// <summary>
        /// Latencies are kept as text, so sorting them numerically or doing arithmetic on them
        /// needs parsing first, and an empty value means nothing was set.
        /// </summary>
        public string BrokerLatencyMs { get; set; } = "";
        public string LocalDispatchMs { get; set; } = "";
        public string Quantity { get; set; } = "";
        public string Price { get; set; } = "";
        public string Details { get; set; } = "";
        /// <summary>
        /// Starts as an empty list, so callers can add followers without checking for null.
        /// </summary>
        public List<LatencyFollowerRow> Followers { get; set; } = new List<LatencyFollowerRow>();
    }

    public sealed class LatencyFollowerRow
    {
        public string OrderId { get; set; } = "";
        public string AccountID { get; set; } = "";
        public string Instrument { get; set; } = "";
        public string Platform { get; set; } = "";
        public string State { get; set; } = "";
        /// <summary>
        /// Holds the follower's delay measured against its leader order; it is meaningful only
        /// inside the parent row's Followers list.
        /// </summary>
        public string DelayFromLeaderMs { get; set; } = "";
        public string BrokerLatencyMs { get; set; } = "";
        public string LocalDispatchMs { get; set; } = "";
        public string Quantity { get; set; } = "";
        public string Price { get; set; } = "";
        public string Multiplier { get; set; } = "";
        public string Details { get; set; } = "";
    }
}
