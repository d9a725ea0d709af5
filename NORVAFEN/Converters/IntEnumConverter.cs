/*
 * Maps enum values to their integers, and integers back to the binding's enum target type.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NORVAFEN.Converters
{
    /// <summary>
    /// Enum value to its number and back.
    /// </summary>
    public class IntEnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any enum is converted to Int32, so ActivityType.Enrollment gives 2. Values that are
            // not enums pass through unchanged.
            return value is Enum ? System.Convert.ToInt32(value) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converts only when the value is a boxed int and the target is an enum: 1 with target
            // ActivityType gives Courses. A long or a string comes back unchanged.
            return value is int && targetType.IsEnum ? Enum.ToObject(targetType, value) : value;
        }
    }
}
