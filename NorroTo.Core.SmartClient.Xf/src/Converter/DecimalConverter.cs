using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Converter
{
    /// <summary>
    /// Shows a decimal? in an entry; text that is empty or not a number gives null.
    /// </summary>
    public class DecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as decimal?)?.ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return decimal.TryParse(value as string, NumberStyles.Number, culture, out var result) ? result : (decimal?)null;
        }
    }
}
