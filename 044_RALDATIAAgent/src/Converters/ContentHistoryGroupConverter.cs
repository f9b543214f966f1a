using System;
using System.Globalization;
using System.Windows.Data;
using RALDATIA.Agent.Shared;
using RALDATIA.Common.Extensions;

namespace RALDATIA.Agent.Converters
{
    public class ContentHistoryGroupConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as PlannedScheduleItem)?.Start.Date.ToDateHistoryString() ?? "ContentHistoryGroupConverter";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
