/*
 * Picker subclass without members of its own, giving it a distinct type.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class DefaultPicker : Picker
    {
    }
}
