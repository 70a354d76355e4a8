/*
 * Maps an order-state value's text to a themed brush by case-insensitive substring tests: complete
 * fills are safe, cancellations, rejections and failures alert, in-progress states use the leader
 * pair, and anything else the muted follower pair.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace IxlaNia.Converters;

public class StateToBrushConverter : IValueConverter
{
    public bool IsBackground { get; set; } = true;

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        string val = value?.ToString() ?? "";

        // Heuristic mapping since we might get Enum names or strings
        string resourceKey;
        // PartFilled also contains Filled, so it is excluded here and caught by the in-progress
        // branch instead: "PartFilled" gives RoleLeader, "Filled" gives StatusSafe.
        if (val.Contains("Filled", StringComparison.OrdinalIgnoreCase) &&
            !val.Contains("PartFilled", StringComparison.OrdinalIgnoreCase))
        {
            resourceKey = IsBackground ? "StatusSafeBg" : "StatusSafeText";
        }
        else if (val.Contains("Cancelled", StringComparison.OrdinalIgnoreCase) || 
                 val.Contains("Rejected", StringComparison.OrdinalIgnoreCase) || 
                 val.Contains("Failed", StringComparison.OrdinalIgnoreCase))
        {
            // This runs before the in-progress tests, so text holding both an alert word and an
            // active word shows as an alert.
            resourceKey = IsBackground ? "StatusAlertBg" : "StatusAlertText";
        }
        else if (val.Contains("Submitted", StringComparison.OrdinalIgnoreCase) || 
                 val.Contains("Working", StringComparison.OrdinalIgnoreCase) ||
                 val.Contains("Accepted", StringComparison.OrdinalIgnoreCase) ||
                 val.Contains("Opened", StringComparison.OrdinalIgnoreCase) ||
                 val.Contains("PartFilled", StringComparison.OrdinalIgnoreCase))
        {
             resourceKey = IsBackground ? "RoleLeaderBg" : "RoleLeaderText"; // Active/pending
        }
        else
        {
            resourceKey = IsBackground ? "RoleFollowerBg" : "RoleFollowerText"; // Muted for others
        }

        // A missing or non-brush resource gives a new gray brush; null or empty input has already
        // reached the muted branch.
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
