/*
 * Three observable row models hold position, order and alert values for display, and the
 * CommunityToolkit-generated setters raise change notifications. Position and order rows add
 * formatted text properties computed from their numeric fields. Partial change hooks re-raise
 * notifications for those computed values, so bound views refresh when the source number changes.
 * Alert rows carry plain strings with no computed values.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelriZo.App.Models;

public sealed partial class PositionRow : ObservableObject
{
    [ObservableProperty]
    public partial string Platform { get; set; } = "";

    [ObservableProperty]
    public partial string AccountID { get; set; } = "";

    [ObservableProperty]
    public partial string Instrument { get; set; } = "";

    [ObservableProperty]
    public partial string Side { get; set; } = "";

    [ObservableProperty]
    public partial double Quantity { get; set; }

    [ObservableProperty]
    public partial double AveragePrice { get; set; }

    [ObservableProperty]
    public partial double UnrealizedPnl { get; set; }

    /// <summary>
    /// "0.##" keeps up to two decimals and drops trailing zeros, so 1.50 shows as "1.5" and 2 shows
    /// as "2".
    /// </summary>
    public string QuantityText => Quantity.ToString("0.##");
    public string AveragePriceText => AveragePrice.ToString("0.00");
    public string UnrealizedPnlText => UnrealizedPnl.ToString("0.00");
    /// <summary>
    /// The brush is fetched from application resources on every read. Values within 0.0001 of zero
    /// count as flat, so 0.00005 gets the neutral brush instead of the safe or alert one.
    /// </summary>
    public Microsoft.UI.Xaml.Media.Brush UnrealizedPnlTextBrush =>
        UnrealizedPnl > 0.0001 ? (Microsoft.UI.Xaml.Media.Brush)Microsoft.UI.Xaml.Application.Current.Resources["StatusSafeText"] :
        UnrealizedPnl < -0.0001 ? (Microsoft.UI.Xaml.Media.Brush)Microsoft.UI.Xaml.Application.Current.Resources["StatusAlertText"] :
        (Microsoft.UI.Xaml.Media.Brush)Microsoft.UI.Xaml.Application.Current.Resources["RoleFollowerText"];

    /// <summary>
    /// Computed properties have no backing field, so this generated hook is the only thing that
    /// tells bindings QuantityText changed.
    /// </summary>
    partial void OnQuantityChanged(double value) => OnPropertyChanged(nameof(QuantityText));

    partial void OnAveragePriceChanged(double value) => OnPropertyChanged(nameof(AveragePriceText));

    /// <summary>
    /// Both the text and the brush depend on UnrealizedPnl, so both must be re-notified here.
    /// Without this, a bound view would keep stale text or colour.
    /// </summary>
    partial void OnUnrealizedPnlChanged(double value)
    {
        OnPropertyChanged(nameof(UnrealizedPnlText));
        OnPropertyChanged(nameof(UnrealizedPnlTextBrush));
    }
}

public sealed partial class OrderRow : ObservableObject
{
    [ObservableProperty]
    public partial string Platform { get; set; } = "";

    [ObservableProperty]
    public partial string AccountID { get; set; } = "";

    [ObservableProperty]
    public partial string OrderID { get; set; } = "";

    [ObservableProperty]
    public partial string Instrument { get; set; } = "";

    [ObservableProperty]
    public partial string Side { get; set; } = "";

    [ObservableProperty]
    public partial double Quantity { get; set; }

    [ObservableProperty]
    public partial string Type { get; set; } = "";

    [ObservableProperty]
    public partial string State { get; set; } = "";

    [ObservableProperty]
    public partial double LimitPrice { get; set; }

    [ObservableProperty]
    public partial double StopPrice { get; set; }

    public string QuantityText => Quantity.ToString("0.##");
    /// <summary>
    /// A zero price formats as "0.00", and nothing here tells an unset price apart from a real
    /// zero.
    /// </summary>
    public string LimitPriceText => LimitPrice.ToString("0.00");
    public string StopPriceText => StopPrice.ToString("0.00");

    partial void OnQuantityChanged(double value) => OnPropertyChanged(nameof(QuantityText));

    partial void OnLimitPriceChanged(double value) => OnPropertyChanged(nameof(LimitPriceText));

    partial void OnStopPriceChanged(double value) => OnPropertyChanged(nameof(StopPriceText));
}

public sealed partial class AlertRow : ObservableObject
{
    /// <summary>
    /// Every alert field is a string, so Time is shown exactly as supplied, with no parsing or
    /// formatting here.
    /// </summary>
    [ObservableProperty]
    public partial string AlertId { get; set; } = "";

    [ObservableProperty]
    public partial string Time { get; set; } = "";

    [ObservableProperty]
    public partial string Severity { get; set; } = "";

    [ObservableProperty]
    public partial string Source { get; set; } = "";

    [ObservableProperty]
    public partial string AccountID { get; set; } = "";

    [ObservableProperty]
    public partial string Instrument { get; set; } = "";

    [ObservableProperty]
    public partial string Code { get; set; } = "";

    [ObservableProperty]
    public partial string Message { get; set; } = "";
}
