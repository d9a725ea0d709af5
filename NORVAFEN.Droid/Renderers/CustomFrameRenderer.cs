/*
 * Gives CustomFrame a separate radius for each corner on Android by editing the GradientDrawable
 * behind the native frame. The radii are applied when an element is attached. They are applied
 * again whenever its CornerRadius property changes. Corner values are converted from
 * device-independent units to pixels.
 */
using System.ComponentModel;
using Android.Content;

using Android.Graphics;
using Android.Graphics.Drawables;

using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(CustomFrameRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class CustomFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        public CustomFrameRenderer(Context context) 
            : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            if ((e.NewElement != null) && (Control != null))
            {
                UpdateCornerRadius();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The second test also reacts to a change reported under the control's type name.
            if ((e.PropertyName == nameof(CustomFrame.CornerRadius))
                || (e.PropertyName == nameof(CustomFrame)))
            {
                UpdateCornerRadius();
            }
            
        }

        private void UpdateCornerRadius()
        {
            // A background that is not a GradientDrawable is left unchanged.
            var gradientDrawable = Control.Background as GradientDrawable;

            if (gradientDrawable != null)
            {
                var cornerRadius = ((CustomFrame)Element)?.CornerRadius;

                // A null element, or one without a CornerRadius value, leaves the drawable as it
                // is.
                if (cornerRadius == null)
                    return;

                var topLeft = Context.ToPixels(cornerRadius.Value.TopLeft);
                var topRight = Context.ToPixels(cornerRadius.Value.TopRight);
                var bottomLeft = Context.ToPixels(cornerRadius.Value.BottomLeft);
                var bottomRight = Context.ToPixels(cornerRadius.Value.BottomRight);

                // SetCornerRadii takes eight values, an x and a y radius per corner, clockwise
                // from top left. Repeating each value gives circular corners. A TopLeft of 10 on a
                // density-2 screen puts 20, 20 first.
                var radii = new[]{
                    topLeft, topLeft,   // Top left radius in px
                    topRight, topRight,         // Top right radius in px
                    bottomRight, bottomRight,           // Bottom right radius in px
                    bottomLeft, bottomLeft           // Bottom left radius in px
                };

                gradientDrawable.SetCornerRadii(radii);
            }
        }
    }
}
