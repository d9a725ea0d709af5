using System;
using System.Globalization;
using Xamarin.Forms;

namespace NORVAFEN.Converters
{
    /// <summary>
    /// Inverts a bool both ways; null counts as false.
    /// </summary>
    public class BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value as bool? ?? false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value as bool? ?? false);
        }
    }
}
