/*
 * Holds one trading account's figures and settings as a single dashboard row. The toolkit
 * generates a public observable property from each attributed private field. Text and brush
 * properties are computed on every read from those values and from named entries in the
 * application resources. Partial change hooks raise property-changed notices for the computed
 * properties that depend on a changed value, so bound views re-read them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace SelriZo.App.Models;

public sealed partial class AccountRow : ObservableObject
{
    [ObservableProperty]
    private string platform = "";

    [ObservableProperty]
    private string accountID = "";

    [ObservableProperty]
    private string displayName = "";

    [ObservableProperty]
    private bool isFollower;

    [ObservableProperty]
    private bool isLeader;

    [ObservableProperty]
    private bool copyEnabled;

    [ObservableProperty]
    private bool disabled;

    [ObservableProperty]
    private double balance;

    [ObservableProperty]
    private double cashValue;

    [ObservableProperty]
    private double netLiquidation;

    [ObservableProperty]
    private double dailyPnl;

    /// <summary>
    /// Defaults to 1.0. MultiplierText shows a dash for leaders; otherwise it uses format 0.##, so
    /// 1.0 displays as "1" and 1.25 as "1.25".
    /// </summary>
    [ObservableProperty]
    private double multiplier = 1.0;

    [ObservableProperty]
    private double profitTarget;

    [ObservableProperty]
    private double maxLoss;

    [ObservableProperty]
    private string riskStatus = "";

    [ObservableProperty]
    private string riskReason = "";

    [ObservableProperty]
    private double trailingDrawdownLimit;

    [ObservableProperty]
    private double accountBalanceFloor;

    [ObservableProperty]
    private double trailingDrawdownFloor;

    [ObservableProperty]
    private double stopDrawdownBalance;

    [ObservableProperty]
    private double intradayStopDrawdownBalance;

    [ObservableProperty]
    private double distanceToRiskLimit;

    [ObservableProperty]
    private double dailyLossRemaining;

    [ObservableProperty]
    private double trailingDrawdownRemaining;

    /// <summary>
    /// Kept as plain text. Nothing in this class parses or checks it.
    /// </summary>
    [ObservableProperty]
    private string dailyLossResetTime = "17:00";

    [ObservableProperty]
    private double riskWarningBuffer;

    [ObservableProperty]
    private double contractLimit;

    [ObservableProperty]
    private double contractWarningBuffer;

    [ObservableProperty]
    private double currentMiniContracts;

    [ObservableProperty]
    private int maxOpenPositions;

    [ObservableProperty]
    private int maxOpenContracts;

    [ObservableProperty]
    private bool autoDisableNearLimit = true;

    /// <summary>
    /// Both action settings are free strings. This class neither validates nor acts on them.
    /// </summary>
    [ObservableProperty]
    private string nearLimitAction = "DisableOnly";

    [ObservableProperty]
    private string hardLimitAction = "FlattenAndDisable";

    [ObservableProperty]
    private int positions;

    [ObservableProperty]
    private int orders;

    [ObservableProperty]
    private bool emergencySlEnabled;

    [ObservableProperty]
    private double emergencyRiskValue;

    [ObservableProperty]
    private int emergencySlTicks;

    /// <summary>
    /// Leader takes precedence when both flags are set. A row with neither flag gets an empty
    /// string.
    /// </summary>
    public string RoleText => IsLeader ? "Leader" : IsFollower ? "Follower" : "";
    public string CopyText => CopyEnabled ? "On" : "Off";
    /// <summary>
    /// Uses the current culture's number format, unlike the stop drawdown texts below, which force
    /// the invariant culture.
    /// </summary>
    public string NetLiquidationText => NetLiquidation.ToString("0.00");
    public string DailyPnlText => DailyPnl.ToString("0.00");
    public string MultiplierText => IsLeader ? "-" : Multiplier.ToString("0.##");
    /// <summary>
    /// A zero or negative value displays as a dash, so 0 reads as "not set" in the grid. The same
    /// rule applies to max loss and trailing drawdown.
    /// </summary>
    public string ProfitTargetText => ProfitTarget > 0 ? ProfitTarget.ToString("0.00") : "-";
    public string MaxLossText => MaxLoss > 0 ? MaxLoss.ToString("0.00") : "-";
    public string TrailingDrawdownText => TrailingDrawdownLimit > 0 ? TrailingDrawdownLimit.ToString("0.00") : "-";
    /// <summary>
    /// For NT8 rows (case-insensitive), this shows the gap between net liquidation and the stop
    /// balance; for example, 50250 minus 48000 gives "2250.00". Other platforms show the stored
    /// stop balance itself. This dependency is why the net liquidation hook also raises this
    /// property.
    /// </summary>
    public string StopDrawdownBalanceText =>
        StopDrawdownBalance <= 0 ? "-" :
        string.Equals(Platform, "NT8", StringComparison.OrdinalIgnoreCase) ?
        (NetLiquidation - StopDrawdownBalance).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) :
        StopDrawdownBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    public string IntradayStopDrawdownBalanceText => IntradayStopDrawdownBalance > 0 ? IntradayStopDrawdownBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "-";

    /// <summary>
    /// Any platform other than NT8, including the empty default, gets the Quantower resource
    /// brushes.
    /// </summary>
    public Brush PlatformBgBrush => string.Equals(Platform, "NT8", StringComparison.OrdinalIgnoreCase)
        ? (Brush)Application.Current.Resources["PlatformNt8Bg"]
        : (Brush)Application.Current.Resources["PlatformQuantowerBg"];

    public Brush PlatformTextBrush => string.Equals(Platform, "NT8", StringComparison.OrdinalIgnoreCase)
        ? (Brush)Application.Current.Resources["PlatformNt8Text"]
        : (Brush)Application.Current.Resources["PlatformQuantowerText"];

    /// <summary>
    /// Every non-leader, including a row with neither role flag, gets the follower brushes.
    /// </summary>
    public Brush RoleBgBrush => IsLeader
        ? (Brush)Application.Current.Resources["RoleLeaderBg"]
        : (Brush)Application.Current.Resources["RoleFollowerBg"];

    public Brush RoleTextBrush => IsLeader
        ? (Brush)Application.Current.Resources["RoleLeaderText"]
        : (Brush)Application.Current.Resources["RoleFollowerText"];

    /// <summary>
    /// When copying is off, the row reuses the neutral follower brushes instead of a separate "off"
    /// style.
    /// </summary>
    public Brush CopyBgBrush => CopyEnabled
        ? (Brush)Application.Current.Resources["StatusSafeBg"]
        : (Brush)Application.Current.Resources["RoleFollowerBg"];

    public Brush CopyTextBrush => CopyEnabled
        ? (Brush)Application.Current.Resources["StatusSafeText"]
        : (Brush)Application.Current.Resources["RoleFollowerText"];

    /// <summary>
    /// Only a status equal to "Safe" (case-insensitive) gets the safe colours. The empty default
    /// and every other status show alert colours.
    /// </summary>
    public Brush RiskBgBrush => string.Equals(RiskStatus, "Safe", StringComparison.OrdinalIgnoreCase)
        ? (Brush)Application.Current.Resources["StatusSafeBg"]
        : (Brush)Application.Current.Resources["StatusAlertBg"];

    public Brush RiskTextBrush => string.Equals(RiskStatus, "Safe", StringComparison.OrdinalIgnoreCase)
        ? (Brush)Application.Current.Resources["StatusSafeText"]
        : (Brush)Application.Current.Resources["StatusAlertText"];

    /// <summary>
    /// The ±0.0001 dead band treats tiny floating-point residues as zero. For example, 0.00005 gets
    /// the neutral brush, 12.5 gets safe, and -0.5 gets alert.
    /// </summary>
    public Brush DailyPnlTextBrush => DailyPnl > 0.0001
    ? (Brush)Application.Current.Resources["StatusSafeText"]
    : DailyPnl < -0.0001
        ? (Brush)Application.Current.Resources["StatusAlertText"]
        : (Brush)Application.Current.Resources["RoleFollowerText"];

    /// <summary>
    /// The generated setter calls this only after the value actually changes. Without these
    /// notices, bound cells would keep showing stale role text and colours.
    /// </summary>
    partial void OnIsFollowerChanged(bool value)
    {
        OnPropertyChanged(nameof(RoleText));
        OnPropertyChanged(nameof(RoleBgBrush));
        OnPropertyChanged(nameof(RoleTextBrush));
    }

    /// <summary>
    /// Also raises MultiplierText, because leaders display a dash in place of their multiplier.
    /// </summary>
    partial void OnIsLeaderChanged(bool value)
    {
        OnPropertyChanged(nameof(RoleText));
        OnPropertyChanged(nameof(MultiplierText));
        OnPropertyChanged(nameof(RoleBgBrush));
        OnPropertyChanged(nameof(RoleTextBrush));
    }

    partial void OnCopyEnabledChanged(bool value)
    {
        OnPropertyChanged(nameof(CopyText));
        OnPropertyChanged(nameof(CopyBgBrush));
        OnPropertyChanged(nameof(CopyTextBrush));
    }

    /// <summary>
    /// Raises StopDrawdownBalanceText as well, since NT8 rows derive that text from net
    /// liquidation.
    /// </summary>
    partial void OnNetLiquidationChanged(double value)
    {
        OnPropertyChanged(nameof(NetLiquidationText));
        OnPropertyChanged(nameof(StopDrawdownBalanceText));
    }

    partial void OnDailyPnlChanged(double value)
    {
        OnPropertyChanged(nameof(DailyPnlText));
        OnPropertyChanged(nameof(DailyPnlTextBrush));
    }

    partial void OnMultiplierChanged(double value)
    {
        OnPropertyChanged(nameof(MultiplierText));
    }

    partial void OnProfitTargetChanged(double value)
    {
        OnPropertyChanged(nameof(ProfitTargetText));
    }

    partial void OnMaxLossChanged(double value)
    {
        OnPropertyChanged(nameof(MaxLossText));
    }

    /// <summary>
    /// Only the brushes depend on the status. No status text property is derived from it.
    /// </summary>
    partial void OnRiskStatusChanged(string value)
    {
        OnPropertyChanged(nameof(RiskBgBrush));
        OnPropertyChanged(nameof(RiskTextBrush));
    }

    partial void OnTrailingDrawdownLimitChanged(double value)
    {
        OnPropertyChanged(nameof(TrailingDrawdownText));
    }

    partial void OnStopDrawdownBalanceChanged(double value)
    {
        OnPropertyChanged(nameof(StopDrawdownBalanceText));
    }

    /// <summary>
    /// Keeps the intraday text in step, so a value dropping to zero shows a dash again.
    /// </summary>
    partial void OnIntradayStopDrawdownBalanceChanged(double value)
    {
        OnPropertyChanged(nameof(IntradayStopDrawdownBalanceText));
    }

}
