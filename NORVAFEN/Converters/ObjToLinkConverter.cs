/*
 * Turns a bound value into its text for use as a link, and passes edits back as they are.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NORVAFEN.Converters
{
    /// <summary>
    /// A value's text as a link address.
    /// </summary>
    public class ObjToLinkConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value stays null. Any other value gives its ToString text.
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the incoming value as it is, without parsing it.
            return value;
        }
    }
}
