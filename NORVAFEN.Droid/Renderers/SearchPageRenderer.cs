/*
 * Serves as renderer for InboxPage and AddInChatPage. One search view is made per page element and
 * is attached to or removed from the toolbar on the page's Appearing and Disappearing events. The
 * toolbar is looked up again on each event rather than kept.
 */
using Android.Content;
using AndroidX.AppCompat.Widget;
using NORVAFEN.Droid.Renderers;
using NORVAFEN.Interfaces;
using NORVAFEN.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(InboxPage), typeof(SearchPageRenderer))]
[assembly: ExportRenderer(typeof(AddInChatPage), typeof(SearchPageRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    /// <summary>
    /// Puts a search view into the toolbar while an ISearchPage page is shown, and hands its text
    /// on to the page's OnSearchBarTextChanged.
    /// </summary>
    public class SearchPageRenderer : PageRenderer
    {
        public SearchPageRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// Null when the view is missing or is not an AndroidX Toolbar; the ?. calls then skip
        /// adding or removing.
        /// </summary>
        static Toolbar Toolbar => MainActivity.Instance.FindViewById(Resource.Id.toolbar) as Toolbar;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Page> e)
        {
            base.OnElementChanged(e);

            // Pages that do not implement ISearchPage get the plain page renderer, with no search
            // view.
            if (e.NewElement is ISearchPage searchPage)
            {
                var searchView = new SearchView(Context);
                // Fires on each edit with the full text, e.g. typing "ab" gives "a", then "ab".
                searchView.QueryTextChange += (sender, args) => searchPage.OnSearchBarTextChanged(args.NewText);
                e.NewElement.Appearing += (sender, args) => Toolbar?.AddView(searchView);
                e.NewElement.Disappearing += (sender, args) => Toolbar?.RemoveView(searchView);
            }
        }
    }
}
