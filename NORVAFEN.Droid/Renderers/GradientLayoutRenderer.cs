/*
 * Renders a GradientLayout by painting a linear gradient behind its children on Android.
 * OnElementChanged copies the colors, direction and corner radius from the element into the
 * renderer once. On each draw, DispatchDraw uses those copies to build the shader, fills either
 * the whole view or a pill shape, and then draws the children on top. Later changes to those
 * element properties are not read again.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Android.Content;
using NORVAFEN.Enums;
using Android.Graphics;
using Shapes = Android.Graphics.Drawables.Shapes;

[assembly: ExportRenderer(typeof(GradientLayout), typeof(GradientLayoutRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class GradientLayoutRenderer : VisualElementRenderer<Frame>
    {
        /// <summary>
        /// Colors, Mode and Radius are copied from the element in OnElementChanged; DispatchDraw
        /// reads them, and Colors must be set before the first draw.
        /// </summary>
        private Xamarin.Forms.Color[] Colors { get; set; }

        private GradientColorStackMode Mode { get; set; }

        public int Radius { get; set; }

        double _Width = 0;
        double _Height = 0;

        public GradientLayoutRenderer(Context ctx) : base(ctx)
        {

        }

        protected override void DispatchDraw(Canvas canvas)
        {
            Android.Graphics.LinearGradient linearGradient;

            // The ARGB array is rebuilt on every draw from the stored Forms colors.
            int[] colors = new int[Colors.Length];
            for (int i = 0, n = Colors.Length; i < n; i++)
            {
                colors[i] = Colors[i].ToAndroid().ToArgb();
            }


            switch (Mode)
            {
                // Null positions spread the colors evenly: three colors sit at 0, 0.5 and 1 along
                // the line from (0,0) to (Width,0).
                default: //Left To Right
                    linearGradient = new Android.Graphics.LinearGradient(0, 0, Width, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                case GradientColorStackMode.RightToLeft:
                    linearGradient = new Android.Graphics.LinearGradient(Width, 0, 0, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                case GradientColorStackMode.BottomToTop:
                    linearGradient = new Android.Graphics.LinearGradient(0, Height, 0, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                case GradientColorStackMode.TopToBottom:
                    linearGradient = new Android.Graphics.LinearGradient(0, 0, 0, Height, colors, null, Shader.TileMode.Mirror);
                    break;

                case GradientColorStackMode.BottomRightToTopLeft:
                    linearGradient = new Android.Graphics.LinearGradient(Width, Height, 0, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                case GradientColorStackMode.BottomLeftToTopRight:
                    linearGradient = new Android.Graphics.LinearGradient(0, Height, Width, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                case GradientColorStackMode.TopRightToBottomLeft:
                    linearGradient = new Android.Graphics.LinearGradient(Width, 0, 0, Height, colors, null, Shader.TileMode.Mirror);
                     break;

                case GradientColorStackMode.TopLeftToBottomRight:
                    linearGradient = new Android.Graphics.LinearGradient(0, 0, Width, Height, colors, null, Shader.TileMode.Mirror);
                    break;
            }

            Paint p = new Paint
            {
                Dither = true,
            };
            p.SetShader(linearGradient);

            // A nonzero radius switches to the pill shape; the radius value itself is only tested
            // against zero.
            if (Radius != 0)
            {
                drawRoundedRect(canvas, 0, 0, Width, Height, p);
            }
            else
            {
                // With no radius, the gradient paint fills the whole canvas clip.
                canvas.DrawPaint(p);
            }

            // The base DispatchDraw runs last so that child views are drawn over the gradient.
            base.DispatchDraw(canvas);
        }

        private void drawRoundedRect(Canvas canvas, float left, float top, float right, float bottom, Paint mainPaint)
        {
            // The end radius is always half the height: for a 300x60 view the circles centre at
            // (30,30) and (270,30) with radius 30, and the rectangle fills x 30 to 270, giving
            // fully rounded ends.
            float rad = Height / 2;
            canvas.DrawCircle(rad, rad, rad, mainPaint);
            canvas.DrawCircle(right - rad, rad, rad, mainPaint);
            canvas.DrawRect(left + rad, top, right - rad, bottom, mainPaint);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            // Only the first attach copies values; a renderer moved to another element, or one
            // being cleared, returns early and keeps what it has.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            try
            {
                GradientLayout view = e.NewElement as GradientLayout;

                if (view != null)
                {
                    Colors = view.Colors;
                    Mode = view.Mode;
                    // CornerRadius is truncated to int, so 0.5 becomes 0 and the draw falls back
                    // to a plain rectangle.
                    Radius = (int)view.CornerRadius;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
