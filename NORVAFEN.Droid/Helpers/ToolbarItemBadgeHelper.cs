/*
 * Draws a badge with text and colors on a Forms toolbar item. It finds the Android toolbar view in
 * the current activity and takes the menu item at the same index that the item has in the page's
 * ToolbarItems. The work is posted to the main thread because it touches views.
 */
using System;
using NORVAFEN.Droid.Helpers;
using NORVAFEN.Interfaces;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Plugin.CurrentActivity;
using Android;
using AndroidX.AppCompat.Widget;
using Android.Views;
using User.Badge;
using Xamarin.Forms;

namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class ToolbarItemBadgeHelper : IToolbarItemBadge
    {
        public ToolbarItemBadgeHelper()
        {

        }


        public void SetBadge(Page page, ToolbarItem item, string value, Xamarin.Forms.Color backgroundColor, Xamarin.Forms.Color textColor)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Toolbar toolbar = CrossCurrentActivity.Current.Activity.FindViewById(Resource.Id.toolbar) as Toolbar;

                if (toolbar != null)
                {
                    // A null or empty value returns early and leaves any existing badge unchanged.
                    if (!string.IsNullOrEmpty(value))
                    {
                        var index = page.ToolbarItems.IndexOf(item);
                        // This relies on the menu order matching ToolbarItems. An index past the
                        // menu's length is skipped.
                        if (toolbar.Menu.Size() > index)
                        {
                            var menuItem = toolbar.Menu.GetItem(index);
                            BadgeDrawable.SetBadgeText(CrossCurrentActivity.Current.Activity, menuItem, value, backgroundColor.ToAndroid(), textColor.ToAndroid());

                        }
                    }
                }
            });
        }
    }
}
