/*
 * Converts WPF Visibility to bool and back for bindings: Visible gives true and every other state
 * gives false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TTM.Base.Converters
{
    public class VisibilityToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (Visibility)value == Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool visible)
            {
                if (visible)
                {
                    return Visibility.Visible;
                }
            }
            else if (value != null && (bool)value)
            {
                return Visibility.Visible;
            }

            // The reverse direction never yields Hidden, so a false or null value comes back as
            // Collapsed.
            return Visibility.Collapsed;
        }
    }
}
