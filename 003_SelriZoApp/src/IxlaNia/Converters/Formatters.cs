/*
 * Static helpers that render numbers and tick counts as display text; numeric output follows the
 * current culture's decimal separator, and the currency symbol is a shared settable property.
 */
using System;

namespace IxlaNia.Converters;

public static class Formatters
{
    public static string CurrencySymbol { get; set; } = "$";

    public static string FormatCurrency(double value)
    {
        // The sign goes before the symbol: -3.456 gives "-$3.46".
        return (value < 0 ? "-" : "") + CurrencySymbol + Math.Abs(value).ToString("0.00");
    }

    public static string FormatPercent(double value)
    {
        return value.ToString("0.00") + "%";
    }

    public static string FormatPrice(double value)
    {
        return value.ToString("0.00");
    }

    public static string FormatDateTime(long ticks)
    {
        var date = new DateTime(ticks);
        return date.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string FormatQuantity(double value)
    {
        return value.ToString("0.##");
    }

}
