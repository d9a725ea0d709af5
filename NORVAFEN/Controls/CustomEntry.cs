/*
 * Entry subclass with no members of its own, set apart only by its type.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomEntry : Entry
    {
    }
}
