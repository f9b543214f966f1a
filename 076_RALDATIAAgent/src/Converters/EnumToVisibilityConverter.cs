/*
 * Generic converter that shows an element only when the bound value equals ExpectedState and
 * collapses it otherwise; because ProvideValue returns the instance itself, it can be created
 * inline in XAML with ExpectedState set there.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace RALDATIA.Agent.Converters
{
    public class EnumToVisibilityConverter<TEnum> : MarkupExtension, IValueConverter
    {
        public TEnum ExpectedState { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bound value of another type makes this cast throw.
            var state = (TEnum)value;
            return ExpectedState.Equals(state) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning UnsetValue tells the binding to leave the source unchanged, so this
            // converter is effectively one-way.
            return DependencyProperty.UnsetValue;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
