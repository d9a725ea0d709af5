/*
 * Tracks the scroll position of a CustomListView on Android and writes the direction and whether
 * the list is at its start or its end back onto the shared control. OnElementChanged hooks the
 * native list's Scroll event, and each scroll callback compares the first visible row with the one
 * stored at the last change.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Android.Widget;


[assembly: ExportRenderer(typeof(CustomListView), typeof(CustomListViewRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class CustomListViewRenderer : ListViewRenderer
    {
        /// <summary>
        /// Index of the first visible row at the last recorded change; it starts at 0, so the first
        /// scroll that moves past row 0 reads as downward.
        /// </summary>
        private int _prevFirstVisibleElement;
        public CustomListViewRenderer(Android.Content.Context context) : base(context)
        {
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement is CustomListView)
            {
                // A renderer given a new element keeps one handler, not one per element.
                Control.Scroll -= Control_Scroll;
                Control.Scroll += Control_Scroll;
            }
        }

        private void Control_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            // Callbacks that leave the first visible row unchanged are ignored, so the flags and
            // the stored index change only when a new row reaches the top.
            if (e.FirstVisibleItem != _prevFirstVisibleElement)
            {
                if (Element is CustomListView)
                {
                    var direction = e.FirstVisibleItem > _prevFirstVisibleElement ? "Going down!" : "Going up!";
                    CustomListView listView = Element as CustomListView;
                    listView.LastScrollDirection = direction;
                    listView.AtStartOfList = (e.FirstVisibleItem == 0);
                    // The list counts as at its end two rows early: with 10 rows, first visible
                    // row 5 and 3 rows visible, 5 + 3 + 2 = 10 >= 10 is true.
                    listView.AtLastOfList = e.FirstVisibleItem + e.VisibleItemCount + 2 >= e.TotalItemCount;
                    _prevFirstVisibleElement = e.FirstVisibleItem;
                }
            }
        }

    }
}
