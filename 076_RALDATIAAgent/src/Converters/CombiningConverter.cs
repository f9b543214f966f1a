/*
 * Chains two value converters: the bound value goes through Converter1, and that result is passed
 * to Converter2, with the same target type, parameter and culture handed to both.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RALDATIA.Agent.Converters
{
    public class CombiningConverter: IValueConverter
    {
        public IValueConverter Converter1 { get; set; }

        public IValueConverter Converter2 { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both converters must be assigned before the first conversion, or this dereference
            // throws.
            var v1 = Converter1.Convert(value, targetType, parameter, culture);
            return Converter2.Convert(v1, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
