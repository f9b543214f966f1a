/*
 * Builds, for use as an items source in XAML, a list of the localized description strings attached
 * to the public members of the given type.
 */
using RALDATIA.Common;
using System;
using System.Linq;
using System.Windows.Markup;

namespace RALDATIA.Agent.Converters
{
    public class EnumToItemsSource : MarkupExtension
    {
        private readonly Type _type;

        public EnumToItemsSource(Type type)
        {
            _type = type;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Members without the attribute add nothing, and a member carrying several such
            // attributes adds one entry for each, in the order GetMembers returns them.
            return (from member in _type.GetMembers()
                    from EnumLocalizedDescriptionAttribute x in member.GetCustomAttributes(typeof(EnumLocalizedDescriptionAttribute), true) select x.Description).ToList();
        }
    }
}
