/*
 * Turns delay text such as "500ms" into a themed brush, choosing safe, warning or alert resources
 * from the first number found, with a muted brush for blank or "-" values. IsBackground selects
 * the Bg or Text variant of each key.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.Text.RegularExpressions;

namespace IxlaNia.Converters;

public class DelayToBrushConverter : IValueConverter
{
    public bool IsBackground { get; set; } = true;

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        string val = value?.ToString() ?? "";
        
        if (string.IsNullOrWhiteSpace(val) || val == "-")
        {
             var mutedKey = IsBackground ? "RoleFollowerBg" : "RoleFollowerText";
             // Blank or dash means no measurement, so the muted follower brush is used, or
             // transparent if the theme lacks it.
             if (Application.Current.Resources.TryGetValue(mutedKey, out var mutedRes) && mutedRes is Brush mutedBrush) return mutedBrush;
             return new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        }

        // Parse "500ms" -> 500
        double ms = 0;
        // Only the first digit run counts, so units are ignored and "1.5s" reads as 1; text
        // without digits leaves ms at 0, which is safe.
        var match = Regex.Match(val, @"\d+");
        if (match.Success && double.TryParse(match.Value, out var parsedMs))
        {
            ms = parsedMs;
        }

        string resourceKey;
        // Below 100 is safe, 100 through 300 inclusive warns, above alerts: "300ms" warns, "301ms"
        // alerts.
        if (ms < 100)
        {
            resourceKey = IsBackground ? "StatusSafeBg" : "StatusSafeText";
        }
        else if (ms <= 300)
        {
            resourceKey = IsBackground ? "StatusWarningBg" : "StatusWarningText";
        }
        else
        {
            resourceKey = IsBackground ? "StatusAlertBg" : "StatusAlertText";
        }

        if (Application.Current.Resources.TryGetValue(resourceKey, out var resource) && resource is Brush brush)
        {
            return brush;
        }
        return new SolidColorBrush(Microsoft.UI.Colors.Gray);
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
