/*
 * ViewCell subclass that adds nothing beyond a distinct type name.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class DefaultViewCell : ViewCell
    {
    }
}
