/*
 * Label subclass with no added members, set apart only by its type.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomLabel : Label
    {
    }
}
