/*
 * ListView carrying a scroll-direction text and start- and end-of-list flags as plain properties
 * that raise no change notifications.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomListView : ListView
    {
        public string LastScrollDirection { get; set; }

        public bool AtStartOfList { get; set; }

        public bool AtLastOfList { get; set; }
    }
}
