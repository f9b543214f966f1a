/*
 * Inverts a boolean-to-visibility mapping: true collapses the element, while false, null or any
 * other value shows it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RALDATIA.Agent.Converters
{
    public class InvertedBoolToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true.Equals(value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than Visible maps back to true, so Hidden and Collapsed both give
            // true.
            return !Visibility.Visible.Equals(value);
        }
    }
}
