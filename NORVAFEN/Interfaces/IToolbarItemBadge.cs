/*
 * Sets a badge with text and colours on a toolbar item of a page.
 */
using Xamarin.Forms;

namespace NORVAFEN.Interfaces
{
    public interface IToolbarItemBadge
    {
        void SetBadge(Page page, ToolbarItem item, string value, Color backgroundColor, Color textColor);
    }
}
