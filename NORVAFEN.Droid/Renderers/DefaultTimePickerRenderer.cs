/*
 * Replaces the renderer for every TimePicker. It removes the native field's background, which
 * drops the underline Android draws beneath it.
 */
using Android.Content;
using Android.Graphics.Drawables;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TimePicker), typeof(DefaultTimePickerRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class DefaultTimePickerRenderer : TimePickerRenderer
    {
        public DefaultTimePickerRenderer(Context context) : base(context)
        {
        }


        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.Background = null;
            }
        }
    }
}
