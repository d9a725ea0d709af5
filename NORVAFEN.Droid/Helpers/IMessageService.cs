/*
 * Shows toast messages with a long or short duration through the application context, so no
 * activity reference is needed.
 */
using Plugin.CurrentActivity;
using NORVAFEN.Droid.Helpers;
using NORVAFEN.Interfaces;
using Xamarin.Forms.Internals;

namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class IMessageService : IMessage
    {
        public IMessageService()
        {
        }
        public void showLongAlert(string message)
        {
            Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Long).Show();
        }

        public void showShortAlert(string message)
        {
            Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Short).Show();
        }
    }
}
