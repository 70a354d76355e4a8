using System;
using System.Collections.Generic;

namespace SelriZo.Shared
{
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
        public double TrailingDrawdownLimit { get; set; }
        public double AccountBalanceFloor { get; set; }
        public double TrailingDrawdownFloor { get; set; }
        public string RiskStatus { get; set; } = "Safe";
        public string RiskReason { get; set; } = string.Empty;
        public double StopDrawdownBalance { get; set; }
        public double IntradayStopDrawdownBalance { get; set; }
        public double DistanceToRiskLimit { get; set; }
        public double RiskWarningBuffer { get; set; }
        public double ContractLimit { get; set; }
        public double ContractWarningBuffer { get; set; }
        public double CurrentMiniContracts { get; set; }
        public string DailyLossResetTime { get; set; } = "17:00";
        public bool AutoDisableNearLimit { get; set; } = true;
        public string NearLimitAction { get; set; } = "DisableOnly";
        public string HardLimitAction { get; set; } = "FlattenAndDisable";
        public int MaxOpenPositions { get; set; }
        public int MaxOpenContracts { get; set; }
        public List<PositionRuntimeStatus> Positions { get; set; } = new List<PositionRuntimeStatus>();
        public List<OrderRuntimeStatus> Orders { get; set; } = new List<OrderRuntimeStatus>();
    }

    public sealed class PositionRuntimeStatus
    {
        public string Instrument { get; set; } = string.Empty;
        public double Quantity { get; set; }
        public string Side { get; set; } = string.Empty;
        public double AveragePrice { get; set; }
        public double UnrealizedPnl { get; set; }
    }

    public sealed class OrderRuntimeStatus
    {
        public string OrderID { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;
        public string Side { get; set; } = string.Empty;
        public string OrderType { get; set; } = string.Empty;
        public double Quantity { get; set; }
        public double LimitPrice { get; set; }
        public double StopPrice { get; set; }
        public string State { get; set; } = string.Empty;
    }

    /// <summary>
    /// Presence heartbeat for the Control Center.
    /// </summary>
    public sealed class ControlCenterHeartbeat
    {
        public long TimestampUtcTicks { get; set; }
        public bool IsActive { get; set; }
    }
}
