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
            var visible = ((Visibility)value == Visibility.Visible);
            return visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool?)
            {
                var visible = ((bool?)value);
                if (visible != null && (bool)visible)
                {
                    return Visibility.Visible;
                }
            }
            else if (value != null && (bool)value)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }
    }
}
