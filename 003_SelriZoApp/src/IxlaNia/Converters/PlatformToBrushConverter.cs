/*
 * Chooses one of two platform brush pairs from a bound value's text: text containing either
 * marker, ignoring case, gets the first pair, and everything else, including null or empty, gets
 * the second.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace IxlaNia.Converters;

public class PlatformToBrushConverter : IValueConverter
{
    public bool IsBackground { get; set; } = true;

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        string val = value?.ToString() ?? "";
        string resourceKey;

        if (val.Contains("NT8", StringComparison.OrdinalIgnoreCase) || val.Contains("Ninja", StringComparison.OrdinalIgnoreCase))
        {
            resourceKey = IsBackground ? "PlatformNt8Bg" : "PlatformNt8Text";
        }
        else
        {
            resourceKey = IsBackground ? "PlatformQuantowerBg" : "PlatformQuantowerText";
        }

        // IsBackground picks the Bg or Text key; a missing or non-brush resource falls back to a
        // new gray brush.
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
