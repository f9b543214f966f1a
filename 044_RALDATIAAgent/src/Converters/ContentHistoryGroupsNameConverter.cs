using System;
using System.Globalization;
using System.Windows.Data;
using RALDATIA.Common.Extensions;
using RALDATIA.Common.Resources;

namespace RALDATIA.Agent.Converters
{
    public class ContentHistoryGroupsNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string dateStr)
            {
                var date = DateTime.Parse(dateStr);

                if (date.Date == DateTime.Now.Date)
                {
                    return $"{Localization.Today} {date.ToDateHistoryString()}";
                }
                else
                {
                    return date.ToDateHistoryString();
                }
            }
            else
            {
                return "ContentHistoryGroupsNameConverter";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
