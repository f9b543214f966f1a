/*
 * Maps a boolean binding value to Visibility, hiding rather than collapsing the element when the
 * value is not true, so it keeps its layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RALDATIA.Agent.Converters
{
    public class BoolToVisibilityHidden : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value other than a boxed true, including null or a non-bool, yields Hidden.
            return true.Equals(value) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Visibility.Visible.Equals(value);
        }
    }
}
