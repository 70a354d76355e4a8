/*
 * Holds row models for the app's bridge screens. Mismatch and command-acknowledgement rows raise
 * change notifications through the MVVM toolkit's generated properties. The log-file row is a
 * plain object that raises none.
 */
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelriZo.App.Models;

public sealed partial class MismatchRow : ObservableObject
{
    [ObservableProperty]
    private string time = "";

    [ObservableProperty]
    private string platform = "";

    [ObservableProperty]
    private string accountID = "";

    [ObservableProperty]
    private string instrument = "";

    [ObservableProperty]
    private string code = "";

    [ObservableProperty]
    private double leaderTarget;

    [ObservableProperty]
    private double followerActual;

    [ObservableProperty]
    private double delta;

    [ObservableProperty]
    private string message = "";

    /// <summary>
    /// These use the "0.##" format in the current culture, which gives at most two decimals and
    /// drops trailing zeros, so 1.50 shows as 1.5 and 2.0 as 2.
    /// </summary>
    public string LeaderTargetText => LeaderTarget.ToString("0.##");
    public string FollowerActualText => FollowerActual.ToString("0.##");
    public string DeltaText => Delta.ToString("0.##");

    /// <summary>
    /// The toolkit calls these hooks after a generated setter changes the value. Without them,
    /// views bound to the Text properties would keep showing the old number.
    /// </summary>
    partial void OnLeaderTargetChanged(double value) => OnPropertyChanged(nameof(LeaderTargetText));
    partial void OnFollowerActualChanged(double value) => OnPropertyChanged(nameof(FollowerActualText));
    partial void OnDeltaChanged(double value) => OnPropertyChanged(nameof(DeltaText));
}

public sealed partial class CommandAckRow : ObservableObject
{
    [ObservableProperty]
    private string commandId = "";

    [ObservableProperty]
    private string time = "";

    [ObservableProperty]
    private string platform = "";

    [ObservableProperty]
    private string action = "";

    [ObservableProperty]
    private string accountID = "";

    [ObservableProperty]
    private string status = "";

    [ObservableProperty]
    private string message = "";
}

/// <summary>
/// These are plain auto-properties with no change notification, so a bound view sees new values
/// only when the whole row object is replaced.
/// </summary>
public sealed class LogFileRow
{
    public string Name { get; set; } = "";
    public string Path { get; set; } = "";
    public bool Exists { get; set; }
    public string Status { get; set; } = "";
    public string LastWriteText { get; set; } = "";
    public string SizeText { get; set; } = "";
    public string Content { get; set; } = "";
}
