/*
 * Replaces the renderer for every Xamarin.Forms Button. Clearing the transformation method stops
 * Android from showing button text in capitals, so text appears as written.
 */
using Android.Content;
using Android.Text.Method;
using NORVAFEN.Controls;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Button), typeof(DefaultBtnRenderer))]

namespace NORVAFEN.Droid.Renderers
{
    public class DefaultBtnRenderer : ButtonRenderer
    {
        public DefaultBtnRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.TransformationMethod = null;
            }
        }
    }
}
