/*
 * Draws a GradientLabel's text in a horizontal two-color gradient by setting a shader on the
 * native TextView's paint. The shader is rebuilt when the element is set and after every property
 * change, so new colors take effect and the width in use is refreshed.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Android.Content;

[assembly: ExportRenderer(typeof(GradientLabel), typeof(GradientLabelRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class GradientLabelRenderer : LabelRenderer
    {
        public GradientLabelRenderer(Context context)
            : base(context)
        {}

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            SetColors();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            SetColors();
        }

        void SetColors()
        {
            var start = (Element as GradientLabel).TextColor1.ToAndroid();
            var end = (Element as GradientLabel).TextColor2.ToAndroid();
            // The gradient spans x = 0 to the control's last measured width, and Clamp repeats the
            // end colors beyond either endpoint.
            var p = new Android.Graphics.LinearGradient(0, 0, Control.MeasuredWidth, 0, start, end, Android.Graphics.Shader.TileMode.Clamp);
            Control.Paint.SetShader(p);

            // Invalidate makes the view redraw with the new shader.
            Control.Invalidate();
        }
    }
}
