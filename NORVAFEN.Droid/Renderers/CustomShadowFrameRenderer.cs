/*
 * Gives CustomShadowFrame a fixed elevation of 15. From API 28 it also tints both outline shadows
 * with the frame's color. This runs each time the element changes while a native control exists.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.View;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(CustomShadowFrame), typeof(CustomShadowFrameRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class CustomShadowFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        public CustomShadowFrameRenderer(Context context)
            : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                UpdateElevation();
            }
        }

        private void UpdateElevation()
        {
            var customShadow = Element as CustomShadowFrame;

            // An empty StateListAnimator stops press-state animations from overriding the
            // elevation set below.
            Control.StateListAnimator = new StateListAnimator();
            ViewCompat.SetElevation(this, 15);
            ViewCompat.SetElevation(Control, 15);
            Control.Elevation = 15f;
            Control.CardElevation = 15f;

            // Outline shadow colors exist only from API 28. Older versions keep the default shadow
            // color but still get the elevation.
            if ((int)Build.VERSION.SdkInt < 28)
                return;

            if (customShadow != null)
            {
                // The colors are set on this renderer's own view, using the CustomShadowFrame
                // color property.
                SetOutlineAmbientShadowColor(customShadow.color.ToAndroid());
                SetOutlineSpotShadowColor(customShadow.color.ToAndroid());
            }
        }
    }
}
