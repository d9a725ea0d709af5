/*
 * Label subclass that adds nothing, so its type alone sets it apart.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomFontLabel : Label
    {
    }
}
