/*
 * Multi-binding converter that passes the first value's Visibility through when the second value
 * is true, and returns Collapsed otherwise. Fewer than two values throws, and values of other
 * types fail at the casts. Converting back is not supported.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace RALDATIA.Player.ContentPlayer.VideoType
{
    public class DependsVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, CultureInfo culture)
        {
            if (values.Length < 2)
            {
                throw new ArgumentException("invalid converter params");
            }

            var vis = (Visibility) values[0];
            var dependValue = (bool) values[1];

            if (dependValue)
            {
                return vis;
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
