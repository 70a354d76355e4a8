/*
 * Defines the JSON setup shapes: a symbol-map file of platform-to-platform mappings, and Quantower
 * and NT8 config files that each carry leader settings plus a list of per-follower risk rows. The
 * two follower row classes declare the same members and defaults. Each has a read-only legacy
 * "MaxOpenContracts" key that fills ContractLimit, and two property names backed by one flag.
 * Property initializers supply the value whenever a key is missing from the JSON.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using SelriZo.Shared;

namespace SelriZo.App.Models;

/// <summary>
/// The defaults describe a mapping from Quantower to NT8 unless the JSON gives other platform
/// names.
/// </summary>
public sealed class SymbolMapRow
{
    public string FromPlatform { get; set; } = "Quantower";
    public string FromConnection { get; set; } = "";
    public string From { get; set; } = "";
    public string ToPlatform { get; set; } = "NT8";
    public string To { get; set; } = "";
}


public sealed class SymbolMapConfigFile
{
    /// <summary>
    /// The list starts empty, so a file without a Mappings key still yields a non-null list; an
    /// explicit JSON null would replace it.
    /// </summary>
    public List<SymbolMapRow> Mappings { get; set; } = new();
}

public sealed class QuantowerFollowerConfigRow
{
    /// <summary>
    /// Enabled defaults to false, so a follower row saved without this key loads as disabled.
    /// </summary>
    public bool Enabled { get; set; }
    public string AccountID { get; set; } = "";
    public double Multiplier { get; set; } = 1.0;
    public double DailyProfitTarget { get; set; }
    public double DailyMaxLoss { get; set; }
    public bool CloseAndDisableOnDailyProfit { get; set; } = true;
    public bool CloseAndDisableOnDailyLoss { get; set; } = true;
    public string DailyLossResetTime { get; set; } = "17:00";
    public double TrailingDrawdownLimit { get; set; }
    public double AccountBalanceFloor { get; set; }
    public bool AutoDisableNearLimit { get; set; } = true;
    public string NearLimitAction { get; set; } = "DisableOnly";
    public string HardLimitAction { get; set; } = "FlattenAndDisable";
    public double RiskWarningBuffer { get; set; }
    public double ContractLimit { get; set; }
    public double ContractWarningBuffer { get; set; }
    public int MaxOpenPositions { get; set; }

    /// <summary>
    /// This takes the old "MaxOpenContracts" key on read only: the getter always returns 0, and
    /// WhenWritingDefault skips writing 0, so the key is never written. The setter copies a
    /// positive value into ContractLimit only while ContractLimit is 0 or less. For example,
    /// MaxOpenContracts 5 with no ContractLimit gives ContractLimit 5, while an earlier
    /// ContractLimit 3 stays 3. If "ContractLimit" comes later in the JSON, it overwrites the
    /// copied value.
    /// </summary>
    [JsonPropertyName("MaxOpenContracts")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public double MaxOpenContractsLegacy
    {
        get => 0;
        set
        {
            if (ContractLimit <= 0 && value > 0)
                ContractLimit = value;
        }
    }

    public bool EmergencySlEnabled { get; set; }
    public int EmergencySlTicks { get; set; } = 20;
    public double EmergencyRiskValue { get; set; }
    public bool RequireManualApprovalForMismatches { get; set; } = true;
    public int ExternalBracketDeferMaxMs { get; set; } = 5000;
    public double MaxReconciliationDelta { get; set; }
    public int MaxDailyTrades { get; set; }
    public bool TimeLockEnabled { get; set; }
    public string TimeLockStart { get; set; } = "09:30";
    public string TimeLockEnd { get; set; } = "16:00";
    public bool FridayAutoFlatten { get; set; }
    public string FridayAutoFlattenTime { get; set; } = "16:55";
    public bool NewsFilterEnabled { get; set; }
    public string NewsFilterImpact { get; set; } = "HighOnly";
    public int NewsFilterBufferMin { get; set; } = 2;
    public bool NewsFilterFlattenBefore { get; set; }

    /// <summary>
    /// This is a runtime-only flag kept out of JSON, so it is never saved and is false after every
    /// load.
    /// </summary>
    [JsonIgnore]
    public bool IsLocked { get; set; }

    /// <summary>
    /// NoMixedContracts and RoundMicroToMini share this single field, so both names read and write
    /// the same value. Both keys are written with that value, and when a file has both keys, the
    /// one read last wins.
    /// </summary>
    private bool _noMixedContracts;
    public bool NoMixedContracts
    {
        get => _noMixedContracts;
        set => _noMixedContracts = value;
    }

    [JsonPropertyName("RoundMicroToMini")]
    public bool RoundMicroToMini
    {
        get => _noMixedContracts;
        set => _noMixedContracts = value;
    }
}

/// <summary>
/// In the Quantower config, defaults apply for missing keys, and Followers starts empty like
/// Mappings does. NativeOcoEnabled exists only here, not on the NT8 config.
/// </summary>
public sealed class QuantowerConfigFile
{
    public BridgeLeaderPlatform LeaderPlatform { get; set; }
    public bool Enabled { get; set; } = true;
    public bool NativeOcoEnabled { get; set; } = false;
    public string LeaderAccount { get; set; } = "";
    public string DisplayCurrency { get; set; } = "$";
    public bool OptimizeMiniMicroContracts { get; set; } = true;
    public bool ParallelSubmitEnabled { get; set; } = true;
    public int ParallelSubmitTimeoutMs { get; set; } = 1000;
    public bool CleanupFollowersWhenLeaderFlat { get; set; } = true;
    public int LeaderFlatCleanupGraceMs { get; set; } = 5000;
    public List<QuantowerFollowerConfigRow> Followers { get; set; } = new();
}

/// <summary>
/// The NT8 config mirrors the Quantower one but adds audit-log, status-output and command-directory
/// paths plus JournalEnabled. It has no NativeOcoEnabled, and the empty-string paths are the
/// defaults when the keys are absent.
/// </summary>
public sealed class Nt8ConfigFile
{
    public BridgeLeaderPlatform LeaderPlatform { get; set; }
    public bool Enabled { get; set; } = true;
    public string LeaderAccount { get; set; } = "";
    public string DisplayCurrency { get; set; } = "$";
    public string AuditLogPath { get; set; } = "";
    public string StatusOutputPath { get; set; } = "";
    public string CommandDirectory { get; set; } = "";
    public bool JournalEnabled { get; set; } = true;
    public bool ParallelSubmitEnabled { get; set; } = true;
    public int ParallelSubmitTimeoutMs { get; set; } = 1000;
    public bool OptimizeMiniMicroContracts { get; set; } = true;
    public bool CleanupFollowersWhenLeaderFlat { get; set; } = true;
    public int LeaderFlatCleanupGraceMs { get; set; } = 5000;
    public List<Nt8FollowerConfigRow> Followers { get; set; } = new();
}

/// <summary>
/// This is a separate type with the same members, defaults and legacy handling as
/// QuantowerFollowerConfigRow, so a change to one row type is not picked up by the other.
/// </summary>
public sealed class Nt8FollowerConfigRow
{
    public bool Enabled { get; set; }
    public string AccountID { get; set; } = "";
    public double Multiplier { get; set; } = 1.0;
    public double DailyProfitTarget { get; set; }
    public double DailyMaxLoss { get; set; }
    public bool CloseAndDisableOnDailyProfit { get; set; } = true;
    public bool CloseAndDisableOnDailyLoss { get; set; } = true;
    public string DailyLossResetTime { get; set; } = "17:00";
    public double TrailingDrawdownLimit { get; set; }
    public double AccountBalanceFloor { get; set; }
    public bool AutoDisableNearLimit { get; set; } = true;
    public string NearLimitAction { get; set; } = "DisableOnly";
    public string HardLimitAction { get; set; } = "FlattenAndDisable";
    public double RiskWarningBuffer { get; set; }
    public double ContractLimit { get; set; }
    public double ContractWarningBuffer { get; set; }
    public int MaxOpenPositions { get; set; }

    /// <summary>
    /// This works as on the Quantower row: the key is never written, and a positive value fills
    /// ContractLimit only while it is unset, subject to JSON key order.
    /// </summary>
    [JsonPropertyName("MaxOpenContracts")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public double MaxOpenContractsLegacy
    {
        get => 0;
        set
        {
            if (ContractLimit <= 0 && value > 0)
                ContractLimit = value;
        }
    }

    public bool EmergencySlEnabled { get; set; }
    public int EmergencySlTicks { get; set; } = 20;
    public double EmergencyRiskValue { get; set; }
    public bool RequireManualApprovalForMismatches { get; set; } = true;
    public int ExternalBracketDeferMaxMs { get; set; } = 5000;
    public double MaxReconciliationDelta { get; set; }
    public int MaxDailyTrades { get; set; }
    public bool TimeLockEnabled { get; set; }
    public string TimeLockStart { get; set; } = "09:30";
    public string TimeLockEnd { get; set; } = "16:00";
    public bool FridayAutoFlatten { get; set; }
    public string FridayAutoFlattenTime { get; set; } = "16:55";
    public bool NewsFilterEnabled { get; set; }
    public string NewsFilterImpact { get; set; } = "HighOnly";
    public int NewsFilterBufferMin { get; set; } = 2;
    public bool NewsFilterFlattenBefore { get; set; }

    /// <summary>
    /// Excluded from JSON, so it is never persisted and is false after every load.
    /// </summary>
    [JsonIgnore]
    public bool IsLocked { get; set; }

    /// <summary>
    /// This one field backs both NoMixedContracts and RoundMicroToMini, so both names always hold
    /// the same value on read and write.
    /// </summary>
    private bool _noMixedContracts;
    public bool NoMixedContracts
    {
        get => _noMixedContracts;
        set => _noMixedContracts = value;
    }

    [JsonPropertyName("RoundMicroToMini")]
    public bool RoundMicroToMini
    {
        get => _noMixedContracts;
        set => _noMixedContracts = value;
    }
}
