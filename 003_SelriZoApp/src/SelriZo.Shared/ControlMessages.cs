/*
 * Defines control-channel messages (commands, acknowledgements, runtime status, alerts,
 * heartbeats), the hand-built JSON reading and writing for them, and a background journal writer
 * for trade executions and order latency records. Incoming commands are parsed by
 * DeserializeCommand and checked for age with ControlCommandSafety.IsExpired, while outgoing
 * snapshots go through the Serialize methods, which all share one set of typed Append helpers.
 * ExecutionLogger keeps two concurrent queues and one interlocked flag, so at most one drain pass
 * runs at a time, whether on a pool task or inside Flush. Each pass groups records by target file
 * and appends them to monthly JSON-lines files under SelriZoPaths.JournalDirectory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SelriZo.Shared
{
    /// <summary>
    /// Command as produced by DeserializeCommand; CreatedUtcTicks is what IsExpired measures age
    /// from.
    /// </summary>
    public sealed class ControlCommand
    {
        public string CommandId { get; set; } = string.Empty;
        /// <summary>
        /// DateTime ticks (100 ns units); zero or negative makes IsExpired report the command as
        /// expired.
        /// </summary>
        public long CreatedUtcTicks { get; set; }
        public ControlPlatform Platform { get; set; }
        public ControlCommandAction Action { get; set; }
        public string AccountID { get; set; } = string.Empty;
        public string Reason { get; set; } = string.Empty;
    }

    /// <summary>
    /// Age check to run on a parsed command before acting on it.
    /// </summary>
    public static class ControlCommandSafety
    {
        /// <summary>
        /// 60,000 ms, so a command is accepted for one minute after it was created.
        /// </summary>
        public const int MaxCommandAgeMs = 60000;

        /// <summary>
        /// Returns true for a null command or an unset timestamp, and otherwise compares age
        /// against the limit. Worked example: the limit is 60000 × 10000 = 600,000,000 ticks, so a
        /// command 61 s old (610,000,000 ticks) is expired, one exactly 60 s old is not because the
        /// comparison is strict, and one stamped ahead of nowUtcTicks has a negative age and is
        /// never expired.
        /// </summary>
        public static bool IsExpired(ControlCommand command, long nowUtcTicks)
        {
            if (command == null || command.CreatedUtcTicks <= 0)
            {
                return true;
            }

            // TicksPerMillisecond is a long, so the product is computed in 64-bit arithmetic.
            long maxAgeTicks = (long)MaxCommandAgeMs * TimeSpan.TicksPerMillisecond;
            return nowUtcTicks - command.CreatedUtcTicks > maxAgeTicks;
        }
    }

    /// <summary>
    /// Reply to a command that repeats its id, timestamp, platform, action and account, and adds a
    /// status and message; it is written out by AppendCommandAck.
    /// </summary>
    public sealed class ControlCommandAck
    {
        public string CommandId { get; set; } = string.Empty;
        public long CreatedUtcTicks { get; set; }
        /// <summary>
        /// The default is taken when the object is constructed, not when it is serialized.
        /// </summary>
        public long AcknowledgedUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public ControlPlatform Platform { get; set; }
        public ControlCommandAction Action { get; set; }
        public string AccountID { get; set; } = string.Empty;
        public ControlCommandAckStatus Status { get; set; }
        public string Message { get; set; } = string.Empty;
    }

    /// <summary>
    /// Batch of acknowledgements written by SerializeCommandAckSnapshot; Acknowledgements must be
    /// non-null there.
    /// </summary>
    public sealed class ControlCommandAckSnapshot
    {
        public long TimestampUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public List<ControlCommandAck> Acknowledgements { get; set; } = new List<ControlCommandAck>();
    }

    /// <summary>
    /// Written by SerializeStatus, which needs Accounts to be non-null but accepts a null
    /// RecentEvents as an empty array.
    /// </summary>
    public sealed class RuntimeStatusSnapshot
    {
        public string Runtime { get; set; } = string.Empty;
        public long TimestampUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public bool IsRunning { get; set; }
        public BridgeLeaderPlatform LeaderPlatform { get; set; }
        public string LeaderAccount { get; set; } = string.Empty;
        public List<AccountRuntimeStatus> Accounts { get; set; } = new List<AccountRuntimeStatus>();
        public List<string> RecentEvents { get; set; } = new List<string>();
    }

    /// <summary>
    /// AlertId defaults to a fresh GUID in "N" form (32 hex digits, no hyphens), and Severity
    /// defaults to Warning unless set.
    /// </summary>
    public sealed class BridgeAlert
    {
        public string AlertId { get; set; } = Guid.NewGuid().ToString("N");
        public long TimestampUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public BridgeAlertSeverity Severity { get; set; } = BridgeAlertSeverity.Warning;
        public string Source { get; set; } = string.Empty;
        public string AccountID { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;
        public bool DisableCopy { get; set; }
    }

    public sealed class BridgeAlertSnapshot
    {
        public long TimestampUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public List<BridgeAlert> Alerts { get; set; } = new List<BridgeAlert>();
    }

    /// <summary>
    /// Every property here is emitted by AppendAccount under an explicit key, so a new property
    /// reaches the JSON only if a matching Append call is added there; Positions and Orders must be
    /// non-null when serialized.
    /// </summary>
    public sealed class AccountRuntimeStatus
    {
        public string Platform { get; set; } = string.Empty;
        public string AccountID { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public bool IsConfiguredFollower { get; set; }
        public bool IsCopyEnabled { get; set; }
        public bool IsDisabled { get; set; }
        public string DisableReason { get; set; } = string.Empty;
        public double Balance { get; set; }
        public double CashValue { get; set; }
        public double NetLiquidation { get; set; }
        public double BuyingPower { get; set; }
        public double DailyPnl { get; set; }
        public double DailyProfitTarget { get; set; }
        public double DailyMaxLoss { get; set; }
        /// <summary>
        /// Text-valued defaults such as "Safe", "17:00", "DisableOnly" and "FlattenAndDisable" are
        /// sent as-is when the runtime never overwrites them.
        /// </summary>
        public string RiskStatus { get; set; } = "Safe";
        public string RiskReason { get; set; } = string.Empty;
        public double TrailingDrawdownLimit { get; set; }
        public double AccountBalanceFloor { get; set; }
        public double TrailingDrawdownFloor { get; set; }
        public double StopDrawdownBalance { get; set; }
        public double IntradayStopDrawdownBalance { get; set; }
        public double DistanceToRiskLimit { get; set; }
        public string DailyLossResetTime { get; set; } = "17:00";
        public double RiskWarningBuffer { get; set; }
        public double ContractLimit { get; set; }
        public double ContractWarningBuffer { get; set; }
        public double CurrentMiniContracts { get; set; }
        public int MaxOpenPositions { get; set; }
        public int MaxOpenContracts { get; set; }
        public bool AutoDisableNearLimit { get; set; } = true;
        public string NearLimitAction { get; set; } = "DisableOnly";
        public string HardLimitAction { get; set; } = "FlattenAndDisable";
        public List<PositionRuntimeStatus> Positions { get; set; } = new List<PositionRuntimeStatus>();
        public List<OrderRuntimeStatus> Orders { get; set; } = new List<OrderRuntimeStatus>();
    }

    public sealed class PositionRuntimeStatus
    {
        public string Instrument { get; set; } = string.Empty;
        public string Side { get; set; } = string.Empty;
        public double Quantity { get; set; }
        public double AveragePrice { get; set; }
        public double UnrealizedPnl { get; set; }
    }

    public sealed class OrderRuntimeStatus
    {
        public string OrderID { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;
        public string Side { get; set; } = string.Empty;
        public double Quantity { get; set; }
        public string OrderType { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public double LimitPrice { get; set; }
        public double StopPrice { get; set; }
    }

    /// <summary>
    /// Read by DeserializeHeartbeat and written by SerializeHeartbeat using these two keys.
    /// </summary>
    public sealed class ControlCenterHeartbeat
    {
        public bool IsActive { get; set; }
        public long TimestampUtcTicks { get; set; }
    }

    /// <summary>
    /// Writes JSON by hand, key by key, through the Append overloads and reads it through
    /// TradeMessageJson key lookups. The literal key strings define the wire format, so renaming a
    /// C# property changes nothing on the wire unless the string is changed too.
    /// </summary>
    public static class ControlCenterSimpleJson
    {
        /// <summary>
        /// Null or whitespace input returns null instead of an object; otherwise each field is
        /// looked up by key through TradeMessageJson.
        /// </summary>
        public static ControlCenterHeartbeat DeserializeHeartbeat(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            return new ControlCenterHeartbeat
            {
                IsActive = TradeMessageJson.GetBool(json, "IsActive"),
                TimestampUtcTicks = TradeMessageJson.GetLong(json, "TimestampUtcTicks")
            };
        }

        /// <summary>
        /// A null heartbeat becomes "{}". Otherwise the output has the form
        /// {"IsActive":true,"TimestampUtcTicks":42}.
        /// </summary>
        public static string SerializeHeartbeat(ControlCenterHeartbeat heartbeat)
        {
            if (heartbeat == null) return "{}";
            StringBuilder sb = new StringBuilder(128);
            sb.Append('{');
            Append(sb, "IsActive", heartbeat.IsActive).Append(',');
            Append(sb, "TimestampUtcTicks", heartbeat.TimestampUtcTicks);
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Unlike DeserializeHeartbeat, there is no blank-input check here. ControlPlatform.All and
        /// ControlCommandAction.ReloadConfig are the fallback values passed to ParseEnum. The
        /// result still needs an IsExpired check before use.
        /// </summary>
        public static ControlCommand DeserializeCommand(string json)
        {
            return new ControlCommand
            {
                CommandId = TradeMessageJson.GetString(json, "CommandId"),
                CreatedUtcTicks = TradeMessageJson.GetLong(json, "CreatedUtcTicks"),
                Platform = TradeMessageJson.ParseEnum(TradeMessageJson.GetString(json, "Platform"), ControlPlatform.All),
                Action = TradeMessageJson.ParseEnum(TradeMessageJson.GetString(json, "Action"), ControlCommandAction.ReloadConfig),
                AccountID = TradeMessageJson.GetString(json, "AccountID"),
                Reason = TradeMessageJson.GetString(json, "Reason")
            };
        }

        /// <summary>
        /// snapshot and its Accounts list must be non-null. Enum values are written as their names,
        /// and the 8192-character initial capacity only sizes the buffer and does not limit the
        /// output.
        /// </summary>
        public static string SerializeStatus(RuntimeStatusSnapshot snapshot)
        {
            StringBuilder sb = new StringBuilder(8192);
            sb.Append('{');
            Append(sb, "Runtime", snapshot.Runtime).Append(',');
            Append(sb, "TimestampUtcTicks", snapshot.TimestampUtcTicks).Append(',');
            Append(sb, "IsRunning", snapshot.IsRunning).Append(',');
            // ToString writes the enum member name, so a reader has to parse names rather than
            // numbers.
            Append(sb, "LeaderPlatform", snapshot.LeaderPlatform.ToString()).Append(',');
            Append(sb, "LeaderAccount", snapshot.LeaderAccount).Append(',');
            // Arrays are built by hand: a comma goes before every element except the first, so an
            // empty list gives [].
            sb.Append("\"Accounts\":[");
            for (int i = 0; i < snapshot.Accounts.Count; i++)
            {
                if (i > 0) sb.Append(',');
                AppendAccount(sb, snapshot.Accounts[i]);
            }
            sb.Append("],\"RecentEvents\":[");
            // A null list is written as an empty array, and null entries are written as empty
            // strings.
            if (snapshot.RecentEvents != null)
            {
                for (int i = 0; i < snapshot.RecentEvents.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    sb.Append('"').Append(TradeMessageJson.Escape(snapshot.RecentEvents[i] ?? string.Empty)).Append('"');
                }
            }
            sb.Append("]}");
            return sb.ToString();
        }

        /// <summary>
        /// A null snapshot becomes "{}"; Acknowledgements itself must be non-null.
        /// </summary>
        public static string SerializeCommandAckSnapshot(ControlCommandAckSnapshot snapshot)
        {
            if (snapshot == null) return "{}";

            StringBuilder sb = new StringBuilder(2048);
            sb.Append('{');
            Append(sb, "TimestampUtcTicks", snapshot.TimestampUtcTicks).Append(',');
            sb.Append("\"Acknowledgements\":[");
            for (int i = 0; i < snapshot.Acknowledgements.Count; i++)
            {
                if (i > 0) sb.Append(',');
                AppendCommandAck(sb, snapshot.Acknowledgements[i]);
            }
            sb.Append("]}");
            return sb.ToString();
        }

        /// <summary>
        /// A null snapshot becomes "{}"; Alerts itself must be non-null.
        /// </summary>
        public static string SerializeAlertSnapshot(BridgeAlertSnapshot snapshot)
        {
            if (snapshot == null) return "{}";

            StringBuilder sb = new StringBuilder(4096);
            sb.Append('{');
            Append(sb, "TimestampUtcTicks", snapshot.TimestampUtcTicks).Append(',');
            sb.Append("\"Alerts\":[");
            for (int i = 0; i < snapshot.Alerts.Count; i++)
            {
                if (i > 0) sb.Append(',');
                AppendAlert(sb, snapshot.Alerts[i]);
            }
            sb.Append("]}");
            return sb.ToString();
        }

        /// <summary>
        /// Severity is written by name. The last field has no trailing comma, which keeps the
        /// object valid JSON.
        /// </summary>
        private static void AppendAlert(StringBuilder sb, BridgeAlert alert)
        {
            sb.Append('{');
            Append(sb, "AlertId", alert.AlertId).Append(',');
            Append(sb, "TimestampUtcTicks", alert.TimestampUtcTicks).Append(',');
            Append(sb, "Severity", alert.Severity.ToString()).Append(',');
            Append(sb, "Source", alert.Source).Append(',');
            Append(sb, "AccountID", alert.AccountID).Append(',');
            Append(sb, "Instrument", alert.Instrument).Append(',');
            Append(sb, "Code", alert.Code).Append(',');
            Append(sb, "Message", alert.Message).Append(',');
            Append(sb, "DisableCopy", alert.DisableCopy);
            sb.Append('}');
        }

        /// <summary>
        /// Platform, Action and Status are written as enum names; the fields follow the same key
        /// order as the properties of ControlCommandAck.
        /// </summary>
        private static void AppendCommandAck(StringBuilder sb, ControlCommandAck ack)
        {
            sb.Append('{');
            Append(sb, "CommandId", ack.CommandId).Append(',');
            Append(sb, "CreatedUtcTicks", ack.CreatedUtcTicks).Append(',');
            Append(sb, "AcknowledgedUtcTicks", ack.AcknowledgedUtcTicks).Append(',');
            Append(sb, "Platform", ack.Platform.ToString()).Append(',');
            Append(sb, "Action", ack.Action.ToString()).Append(',');
            Append(sb, "AccountID", ack.AccountID).Append(',');
            Append(sb, "Status", ack.Status.ToString()).Append(',');
            Append(sb, "Message", ack.Message);
            sb.Append('}');
        }

        /// <summary>
        /// Writes every account property in a fixed order, then nested Positions and Orders arrays
        /// using the same comma-before-all-but-first pattern.
        /// </summary>
        private static void AppendAccount(StringBuilder sb, AccountRuntimeStatus account)
        {
            sb.Append('{');
            Append(sb, "Platform", account.Platform).Append(',');
            Append(sb, "AccountID", account.AccountID).Append(',');
            Append(sb, "DisplayName", account.DisplayName).Append(',');
            Append(sb, "IsConfiguredFollower", account.IsConfiguredFollower).Append(',');
            Append(sb, "IsCopyEnabled", account.IsCopyEnabled).Append(',');
            Append(sb, "IsDisabled", account.IsDisabled).Append(',');
            Append(sb, "DisableReason", account.DisableReason).Append(',');
            Append(sb, "Balance", account.Balance).Append(',');
            Append(sb, "CashValue", account.CashValue).Append(',');
            Append(sb, "NetLiquidation", account.NetLiquidation).Append(',');
            Append(sb, "BuyingPower", account.BuyingPower).Append(',');
            Append(sb, "DailyPnl", account.DailyPnl).Append(',');
            Append(sb, "DailyProfitTarget", account.DailyProfitTarget).Append(',');
            Append(sb, "DailyMaxLoss", account.DailyMaxLoss).Append(',');
            Append(sb, "RiskStatus", account.RiskStatus).Append(',');
            Append(sb, "RiskReason", account.RiskReason).Append(',');
            Append(sb, "TrailingDrawdownLimit", account.TrailingDrawdownLimit).Append(',');
            Append(sb, "AccountBalanceFloor", account.AccountBalanceFloor).Append(',');
            Append(sb, "TrailingDrawdownFloor", account.TrailingDrawdownFloor).Append(',');
            Append(sb, "StopDrawdownBalance", account.StopDrawdownBalance).Append(',');
            Append(sb, "IntradayStopDrawdownBalance", account.IntradayStopDrawdownBalance).Append(',');
            Append(sb, "DistanceToRiskLimit", account.DistanceToRiskLimit).Append(',');
            Append(sb, "DailyLossResetTime", account.DailyLossResetTime).Append(',');
            Append(sb, "RiskWarningBuffer", account.RiskWarningBuffer).Append(',');
            Append(sb, "ContractLimit", account.ContractLimit).Append(',');
            Append(sb, "ContractWarningBuffer", account.ContractWarningBuffer).Append(',');
            Append(sb, "CurrentMiniContracts", account.CurrentMiniContracts).Append(',');
            Append(sb, "MaxOpenPositions", account.MaxOpenPositions).Append(',');
            Append(sb, "MaxOpenContracts", account.MaxOpenContracts).Append(',');
            Append(sb, "AutoDisableNearLimit", account.AutoDisableNearLimit).Append(',');
            Append(sb, "NearLimitAction", account.NearLimitAction).Append(',');
            Append(sb, "HardLimitAction", account.HardLimitAction).Append(',');
            // The preceding Append call ends with a comma, so the array key follows directly.
            sb.Append("\"Positions\":[");
            for (int i = 0; i < account.Positions.Count; i++)
            {
                if (i > 0) sb.Append(',');
                AppendPosition(sb, account.Positions[i]);
            }
            sb.Append("],\"Orders\":[");
            for (int i = 0; i < account.Orders.Count; i++)
            {
                if (i > 0) sb.Append(',');
                AppendOrder(sb, account.Orders[i]);
            }
            sb.Append("]}");
        }

        /// <summary>
        /// Field order matches the properties of PositionRuntimeStatus; Quantity and prices use the
        /// double overload.
        /// </summary>
        private static void AppendPosition(StringBuilder sb, PositionRuntimeStatus position)
        {
            sb.Append('{');
            Append(sb, "Instrument", position.Instrument).Append(',');
            Append(sb, "Side", position.Side).Append(',');
            Append(sb, "Quantity", position.Quantity).Append(',');
            Append(sb, "AveragePrice", position.AveragePrice).Append(',');
            Append(sb, "UnrealizedPnl", position.UnrealizedPnl);
            sb.Append('}');
        }

        /// <summary>
        /// Both LimitPrice and StopPrice are always written, even when the order type uses neither.
        /// </summary>
        private static void AppendOrder(StringBuilder sb, OrderRuntimeStatus order)
        {
            sb.Append('{');
            Append(sb, "OrderID", order.OrderID).Append(',');
            Append(sb, "Instrument", order.Instrument).Append(',');
            Append(sb, "Side", order.Side).Append(',');
            Append(sb, "Quantity", order.Quantity).Append(',');
            Append(sb, "OrderType", order.OrderType).Append(',');
            Append(sb, "State", order.State).Append(',');
            Append(sb, "LimitPrice", order.LimitPrice).Append(',');
            Append(sb, "StopPrice", order.StopPrice);
            sb.Append('}');
        }

        /// <summary>
        /// Null becomes an empty string, and the value is escaped through TradeMessageJson.Escape
        /// before it is quoted. Key names are not escaped and must not contain quotes.
        /// </summary>
        private static StringBuilder Append(StringBuilder sb, string name, string value)
        {
            return sb.Append('"').Append(name).Append("\":\"").Append(TradeMessageJson.Escape(value ?? string.Empty)).Append('"');
        }

        private static StringBuilder Append(StringBuilder sb, string name, bool value)
        {
            // bool.ToString would give "True"/"False", which JSON does not accept, so lowercase
            // literals are written.
            return sb.Append('"').Append(name).Append("\":").Append(value ? "true" : "false");
        }

        private static StringBuilder Append(StringBuilder sb, string name, double value)
        {
            // "R" with the invariant culture keeps a '.' decimal separator on every locale and
            // round-trips the value. For example, 0.1 is written as 0.1 and 1234.5 as 1234.5.
            return sb.Append('"').Append(name).Append("\":").Append(value.ToString("R", CultureInfo.InvariantCulture));
        }

        private static StringBuilder Append(StringBuilder sb, string name, long value)
        {
            // Invariant culture keeps the digits free of locale-specific formatting.
            return sb.Append('"').Append(name).Append("\":").Append(value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// One fill written to the monthly execution journal; TimestampUtcTicks defaults to creation
    /// time and selects which month's file the record goes to.
    /// </summary>
    public sealed class TradeExecution
    {
        public string ExecutionId { get; set; } = Guid.NewGuid().ToString("N");
        public string SignalId { get; set; } = string.Empty;
        public string Platform { get; set; } = string.Empty;
        public string AccountID { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;
        public string OrderType { get; set; } = string.Empty;
        public string Side { get; set; } = string.Empty;
        public double Quantity { get; set; }
        public double Price { get; set; }
        public double Commission { get; set; }
        public double RealizedPnl { get; set; }
        public long EntryTimestampUtcTicks { get; set; }
        public long TimestampUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
    }

    /// <summary>
    /// One order-state timing record written to the monthly latency journal, with its file chosen
    /// from TimestampUtcTicks.
    /// </summary>
    public sealed class OrderLatencyRecord
    {
        public string OrderId { get; set; } = string.Empty;
        public string ParentLeaderOrderId { get; set; } = string.Empty;
        public string AccountID { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;
        public string Platform { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public long TimestampUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public double Quantity { get; set; }
        public double Price { get; set; }
        public double Multiplier { get; set; }
        public double LocalDispatchMs { get; set; }
    }

    /// <summary>
    /// Month label paired with a list of executions; nothing in this file reads or writes it.
    /// </summary>
    public sealed class TradeJournalSnapshot
    {
        public string YearMonth { get; set; } = string.Empty;
        public List<TradeExecution> Executions { get; set; } = new List<TradeExecution>();
    }

    /// <summary>
    /// Queues records from any thread and writes them to disk in batches on a background task, so
    /// logging calls return without waiting for file I/O.
    /// </summary>
    public static class ExecutionLogger
    {
        private static readonly System.Collections.Concurrent.ConcurrentQueue<TradeExecution> _queue =
            new System.Collections.Concurrent.ConcurrentQueue<TradeExecution>();
            
        private static readonly System.Collections.Concurrent.ConcurrentQueue<OrderLatencyRecord> _latencyQueue =
            new System.Collections.Concurrent.ConcurrentQueue<OrderLatencyRecord>();
            
        /// <summary>
        /// 0 means no drain pass is running and 1 means one is; it is changed only through
        /// Interlocked or read through Volatile, so a single drain pass owns the files at a time.
        /// </summary>
        private static int _isWriting = 0;

        /// <summary>
        /// A null record is ignored. The record is queued before the writer check, so a writer that
        /// is already running picks it up or its final re-check starts a new pass.
        /// </summary>
        public static void LogExecution(TradeExecution execution)
        {
            if (execution == null) return;
            _queue.Enqueue(execution);
            EnsureWriterRunning();
        }
        
        /// <summary>
        /// Same queue-then-ensure pattern as LogExecution, on the separate latency queue.
        /// </summary>
        public static void LogLatency(OrderLatencyRecord latency)
        {
            if (latency == null) return;
            _latencyQueue.Enqueue(latency);
            EnsureWriterRunning();
        }
        
        /// <summary>
        /// Only the caller that flips the flag from 0 to 1 starts a pool task. Every other caller
        /// returns at once and relies on the pass that is already running.
        /// </summary>
        private static void EnsureWriterRunning()
        {
            if (System.Threading.Interlocked.CompareExchange(ref _isWriting, 1, 0) == 0)
            {
                System.Threading.Tasks.Task.Run(() => ProcessQueue());
            }
        }

        /// <summary>
        /// Drains the execution queue completely, grouping lines by file path (case-insensitive) so
        /// each file gets one append per pass. It then does the same for the latency queue. The
        /// flag must already be set to 1 by the caller.
        /// </summary>
        private static void ProcessQueue()
        {
            try
            {
                // Execution Logs
                var map = new System.Collections.Generic.Dictionary<string, System.Text.StringBuilder>(StringComparer.OrdinalIgnoreCase);
                TradeExecution execution;
                // Records queued while this loop runs are taken in the same pass. A record that
                // throws while being turned into a path or line is dropped and not re-queued.
                while (_queue.TryDequeue(out execution))
                {
                    try
                    {
                        string file = GetJournalPath(execution);
                        System.Text.StringBuilder sb;
                        if (!map.TryGetValue(file, out sb))
                        {
                            sb = new System.Text.StringBuilder();
                            map[file] = sb;
                        }
                        sb.Append(SerializeExecution(execution)).Append(Environment.NewLine);
                    }
                    catch { /* Never let one bad execution object stop all workers */ }
                }

                // Files are written only after the whole queue is drained, so a burst of records
                // costs one append per month file rather than one per record.
                foreach (var kvp in map)
                {
                    WriteBatchWithRetry(kvp.Key, kvp.Value.ToString());
                }
                
                // Latency Logs
                var latencyMap = new System.Collections.Generic.Dictionary<string, System.Text.StringBuilder>(StringComparer.OrdinalIgnoreCase);
                OrderLatencyRecord latency;
                while (_latencyQueue.TryDequeue(out latency))
                {
                    try
                    {
                        string file = GetLatencyPath(latency);
                        System.Text.StringBuilder sb;
                        if (!latencyMap.TryGetValue(file, out sb))
                        {
                            sb = new System.Text.StringBuilder();
                            latencyMap[file] = sb;
                        }
                        sb.Append(SerializeLatency(latency)).Append(Environment.NewLine);
                    }
                    catch { /* Never let one bad latency object stop all workers */ }
                }

                foreach (var kvp in latencyMap)
                {
                    WriteBatchWithRetry(kvp.Key, kvp.Value.ToString());
                }
            }
            finally
            {
                // The flag is cleared before the queues are re-checked. A producer that enqueued
                // after the drain loops ended saw the flag at 1 and started nothing; checking
                // after the reset means its record still gets a writer.
                System.Threading.Interlocked.Exchange(ref _isWriting, 0);
                if (!_queue.IsEmpty || !_latencyQueue.IsEmpty)
                {
                    EnsureWriterRunning();
                }
            }
        }

        /// <summary>
        /// Blocks the caller until both queues are empty and no drain pass is running. While
        /// another pass holds the flag, it polls every 5 ms. Any exception is swallowed, so Flush
        /// does not report a failed write.
        /// </summary>
        public static void Flush()
        {
            try
            {
                // Writes as the one writer: waits for a background writer instead of appending beside it.
                while (!_queue.IsEmpty || !_latencyQueue.IsEmpty || System.Threading.Volatile.Read(ref _isWriting) != 0)
                {
                    // When ProcessQueue runs here, its finally block may hand leftovers to a
                    // background task, and the loop then keeps waiting until that task clears the
                    // flag.
                    if (System.Threading.Interlocked.CompareExchange(ref _isWriting, 1, 0) == 0) ProcessQueue();
                    else System.Threading.Thread.Sleep(5);
                }
            }
            catch { /* Ignored */ }
        }

        /// <summary>
        /// Makes up to three attempts. An IOException on attempt 1 or 2 waits 50 ms, then 100 ms,
        /// and tries again. An IOException on attempt 3, or any other exception, drops the batch
        /// without reporting it.
        /// </summary>
        private static void WriteBatchWithRetry(string filePath, string content)
        {
            const int maxRetries = 3;
            for (int attempt = 1; attempt <= maxRetries; attempt++)
            {
                try
                {
                    var dir = System.IO.Path.GetDirectoryName(filePath);
                    // The directory is created on every attempt if it is missing, so a deleted
                    // journal folder is recreated on the next write.
                    if (!string.IsNullOrWhiteSpace(dir) && !System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    
                    System.IO.File.AppendAllText(filePath, content, System.Text.Encoding.UTF8);
                }
                catch (System.IO.IOException) when (attempt < maxRetries)
                {
                    System.Threading.Thread.Sleep(50 * attempt);
                    continue;
                }
                catch { break; }
                // Reached after a successful append, which ends the loop.
                break;
            }
        }

        /// <summary>
        /// The file name is taken from the record's own UTC timestamp, not the time of writing. A
        /// record stamped just before a month boundary but written after it still goes into the
        /// earlier month's executions file.
        /// </summary>
        private static string GetJournalPath(TradeExecution execution)
        {
            DateTime utcTime = new DateTime(execution.TimestampUtcTicks, DateTimeKind.Utc);
            string fileName = $"executions-{utcTime.ToString("yyyy-MM")}.jsonl";
            return System.IO.Path.Combine(SelriZoPaths.JournalDirectory, fileName);
        }

        /// <summary>
        /// Builds one JSON object for a single journal line. Doubles use the invariant culture's
        /// default format rather than the "R" format used by ControlCenterSimpleJson, and text
        /// fields go through EscapeJson instead of TradeMessageJson.Escape.
        /// </summary>
        private static string SerializeExecution(TradeExecution execution)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("{");
            sb.Append($"\"ExecutionId\":\"{EscapeJson(execution.ExecutionId)}\",");
            sb.Append($"\"SignalId\":\"{EscapeJson(execution.SignalId)}\",");
            sb.Append($"\"Platform\":\"{EscapeJson(execution.Platform)}\",");
            sb.Append($"\"AccountID\":\"{EscapeJson(execution.AccountID)}\",");
            sb.Append($"\"Instrument\":\"{EscapeJson(execution.Instrument)}\",");
            sb.Append($"\"OrderType\":\"{EscapeJson(execution.OrderType)}\",");
            sb.Append($"\"Side\":\"{EscapeJson(execution.Side)}\",");
            sb.Append($"\"Quantity\":{execution.Quantity.ToString(System.Globalization.CultureInfo.InvariantCulture)},");
            sb.Append($"\"Price\":{execution.Price.ToString(System.Globalization.CultureInfo.InvariantCulture)},");
            sb.Append($"\"Commission\":{execution.Commission.ToString(System.Globalization.CultureInfo.InvariantCulture)},");
            sb.Append($"\"RealizedPnl\":{execution.RealizedPnl.ToString(System.Globalization.CultureInfo.InvariantCulture)},");
            sb.Append($"\"EntryTimestampUtcTicks\":{execution.EntryTimestampUtcTicks},");
            sb.Append($"\"TimestampUtcTicks\":{execution.TimestampUtcTicks}");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Same month-from-timestamp rule as GetJournalPath with a latency- prefix, in the same
        /// directory, so both journals rotate together.
        /// </summary>
        private static string GetLatencyPath(OrderLatencyRecord latency)
        {
            DateTime utcTime = new DateTime(latency.TimestampUtcTicks, DateTimeKind.Utc);
            string fileName = $"latency-{utcTime.ToString("yyyy-MM")}.jsonl";
            return System.IO.Path.Combine(SelriZoPaths.JournalDirectory, fileName);
        }

        /// <summary>
        /// Field order matches OrderLatencyRecord; the tick timestamp is written as a bare integer
        /// and doubles use the invariant culture.
        /// </summary>
        private static string SerializeLatency(OrderLatencyRecord latency)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("{");
            sb.Append($"\"OrderId\":\"{EscapeJson(latency.OrderId)}\",");
            sb.Append($"\"ParentLeaderOrderId\":\"{EscapeJson(latency.ParentLeaderOrderId)}\",");
            sb.Append($"\"AccountID\":\"{EscapeJson(latency.AccountID)}\",");
            sb.Append($"\"Instrument\":\"{EscapeJson(latency.Instrument)}\",");
            sb.Append($"\"Platform\":\"{EscapeJson(latency.Platform)}\",");
            sb.Append($"\"State\":\"{EscapeJson(latency.State)}\",");
            sb.Append($"\"TimestampUtcTicks\":{latency.TimestampUtcTicks},");
            sb.Append($"\"Quantity\":{latency.Quantity.ToString(System.Globalization.CultureInfo.InvariantCulture)},");
            sb.Append($"\"Price\":{latency.Price.ToString(System.Globalization.CultureInfo.InvariantCulture)},");
            sb.Append($"\"Multiplier\":{latency.Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture)},");
            sb.Append($"\"LocalDispatchMs\":{latency.LocalDispatchMs.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Null or empty becomes "". Only backslash, double quote, newline, carriage return and tab
        /// are replaced. Backslash goes first so the backslashes added for the other characters are
        /// not doubled again; for example, a"b\c becomes a\"b\\c.
        /// </summary>
        private static string EscapeJson(string str)
        {
            if (string.IsNullOrEmpty(str)) return "";
            return str.Replace("\\", "\\\\")
                      .Replace("\"", "\\\"")
                      .Replace("\n", "\\n")
                      .Replace("\r", "\\r")
                      .Replace("\t", "\\t");
        }
    }
}
