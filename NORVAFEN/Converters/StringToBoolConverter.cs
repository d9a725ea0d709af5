/*
 * Converts any value to true when its text is non-empty. Conversion works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NORVAFEN.Converters
{
    /// <summary>
    /// True when the value's text is not empty.
    /// </summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives false. A single space gives true, because only null or zero-length text
            // counts as empty.
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws on any write-back, so bindings that use this converter must not be TwoWay or
            // OneWayToSource.
            throw new NotSupportedException();
        }
    }
}
