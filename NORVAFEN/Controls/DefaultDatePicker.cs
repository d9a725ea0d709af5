/*
 * DatePicker subclass with no members, which only introduces a new type.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class DefaultDatePicker : DatePicker
    {
    }
}
