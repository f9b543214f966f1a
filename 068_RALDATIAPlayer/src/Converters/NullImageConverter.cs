/*
 * Turns null or empty-string values into DependencyProperty.UnsetValue, so the binding falls back
 * to its fallback value and does not pass an empty source. Any other value passes through
 * unchanged. Converting back leaves the source untouched.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

namespace RALDATIA.Player.Converters
{
    public class NullImageConverter : IValueConverter
    {
        #region Методы IValueConverter

        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || ((value as string) != null && string.IsNullOrEmpty((string)value)))
            {
                return DependencyProperty.UnsetValue;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
