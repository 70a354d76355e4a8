/*
 * Holds one account's trade count, contracts and gross, commission and net amounts as settable
 * numbers, and formats each money amount through Formatters.FormatCurrency on every read.
 */
using IxlaNia.Converters;

namespace IxlaNia.ViewModels;

/// <summary>
/// Per-account totals with currency-formatted gross, commission and net values.
/// </summary>
public sealed class AccountSummary
{
    public string AccountName { get; set; } = string.Empty;

    public int TotalTrades { get; set; }

    public double ContractsTraded { get; set; }

    public double GrossPnL { get; set; }

    public double Commission { get; set; }

    /// <summary>
    /// Stored on its own; nothing here computes it from GrossPnL and Commission.
    /// </summary>
    public double NetPnL { get; set; }

    public string GrossPnLFormatted => Formatters.FormatCurrency(GrossPnL);

    public string CommissionFormatted => Formatters.FormatCurrency(Commission);

    public string NetPnLFormatted => Formatters.FormatCurrency(NetPnL);
}
