using System;
using System.Globalization;
using Xamarin.Forms;

namespace NORVAFEN.Converters
{
    /// <summary>
    /// Online dot: green when the value is true, gray otherwise.
    /// </summary>
    public class boolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as bool? ?? false) ? Color.LimeGreen : Color.LightGray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
