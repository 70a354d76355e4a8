/*
 * Colors a profit-or-loss number green when positive, coral when negative and gray otherwise,
 * reusing static brushes shared by every instance.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace IxlaNia.Converters;

public class PnlToBrushConverter : IValueConverter
{
    private static readonly SolidColorBrush GreenBrush = new(Colors.LightGreen);
    private static readonly SolidColorBrush RedBrush = new(Colors.LightCoral);
    private static readonly SolidColorBrush NeutralBrush = new(Colors.Gray);

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Only a boxed double matches, so integers, decimals, null, zero and NaN all fall through
        // to the neutral brush.
        if (value is double pnl)
        {
            if (pnl > 0) return GreenBrush;
            if (pnl < 0) return RedBrush;
        }
        return NeutralBrush;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
