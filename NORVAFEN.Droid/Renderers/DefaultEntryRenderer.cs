/*
 * Replaces the Android renderer for every Xamarin.Forms Entry in the app, so each one is drawn
 * without the platform's default background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(Entry), typeof(NORVAFEN.Droid.Renderers.DefaultEntryRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class DefaultEntryRenderer : EntryRenderer
    {
        public DefaultEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Setting Background to null removes the default drawable the native field draws
                // behind its text; the null check covers a missing Control.
                Control.Background = null;
            }
        }
    }
}
