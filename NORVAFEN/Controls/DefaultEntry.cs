/*
 * Adds no members to Entry, so the subclass differs from it only as a separate type.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class DefaultEntry : Entry
    {
    }
}
