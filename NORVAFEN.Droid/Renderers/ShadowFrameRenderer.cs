/*
 * Replaces the AppCompat renderer for every Xamarin.Forms Frame in the app. For frames with
 * HasShadow set, it raises both the renderer and its native card to an elevation of 10. The
 * elevation is applied once, when the renderer first gets an element.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Android.OS;
using AndroidX.Core.View;
using Android.Util;

[assembly: ExportRenderer(typeof(Frame), typeof(ShadowFrameRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class ShadowFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        public ShadowFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                if (e.OldElement == null)
                {
                    if (e.NewElement.HasShadow)
                    {
                        UpdateElevation();
                    }
                }
        }

        private void UpdateElevation()
        {
            // API level 21 is where StateListAnimator and View.Elevation became available on
            // Android.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                // An empty StateListAnimator removes any state-driven elevation animation, leaving
                // the values set below in place.
                Control.StateListAnimator = new Android.Animation.StateListAnimator();
            }

            // Elevation is set on both the renderer view and the native card; ViewCompat applies
            // it on any API level.
            ViewCompat.SetElevation(this, 10.0f);
            ViewCompat.SetElevation(Control, 10.0f);

            if ((int)Build.VERSION.SdkInt >= 21)
            {
                Control.Elevation = 10.0f;
                // CardElevation sets the card's own shadow depth alongside the view elevation.
                Control.CardElevation = 10.0f;
            }
        }
    }
}
