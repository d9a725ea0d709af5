/*
 * Fills a GradientButton with a linear gradient on Android each time the button draws its content.
 * OnElementChanged copies the element's colors and stack mode into the renderer. DispatchDraw
 * turns the colors into Android ARGB ints and picks the gradient's start and end points from the
 * mode. It then paints the whole canvas with that shader before the base class draws the button's
 * content.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Android.Content;
using NORVAFEN.Enums;
using Android.Graphics;

[assembly: ExportRenderer(typeof(GradientButton), typeof(GradientButtonRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    /// <summary>
    /// Paints a gradient over the whole button area before the base call draws the text, so the
    /// text stays on top.
    /// </summary>
    public class GradientButtonRenderer : ButtonRenderer
    {
        /// <summary>
        /// Color stops in the order they appear along the gradient line, converted again on every
        /// draw.
        /// </summary>
        private Xamarin.Forms.Color[] Colors { get; set; }

        private GradientColorStackMode Mode { get; set; }

        public GradientButtonRenderer(Context context) : base(context)
        {
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            Android.Graphics.LinearGradient linearGradient;

            // Colors is assigned only in OnElementChanged, when the element is a GradientButton.
            int[] colors = new int[Colors.Length];
            for (int i = 0, n = Colors.Length; i < n; i++)
            {
                // ToAndroid then ToArgb packs each Forms color into the int form that
                // LinearGradient takes.
                colors[i] = Colors[i].ToAndroid().ToArgb();
            }


            switch (Mode)
            {
                // Unlisted modes, LeftToRight included, run horizontally. Null positions space the
                // colors evenly.
                default: //Left To Right
                    // Because the line spans the view edge to edge, every pixel falls between its
                    // ends, so the Mirror tile mode has no visible effect.
                    linearGradient = new Android.Graphics.LinearGradient(0, 0, Width, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                // The endpoints are swapped, so the first color sits at the right edge.
                case GradientColorStackMode.RightToLeft:
                    linearGradient = new Android.Graphics.LinearGradient(Width, 0, 0, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                // The first color sits at the bottom edge and the last at the top.
                case GradientColorStackMode.BottomToTop:
                    linearGradient = new Android.Graphics.LinearGradient(0, Height, 0, 0, colors, null, Shader.TileMode.Mirror);
                    break;

                case GradientColorStackMode.TopToBottom:
                    linearGradient = new Android.Graphics.LinearGradient(0, 0, 0, Height, colors, null, Shader.TileMode.Mirror);
                    break;

                // Diagonal modes run corner to corner. For example, on a 200×100 button this line
                // runs from (200,100) to (0,0).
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

            // Dithering lessens visible banding in the gradient.
            Paint p = new Paint
            {
                Dither = true,
            };
            p.SetShader(linearGradient);
            // DrawPaint fills the whole clip area, covering the background the view drew before
            // this method runs.
            canvas.DrawPaint(p);
            base.DispatchDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // Colors and Mode are read once, on first attachment. Later changes to them are not
            // picked up.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            try
            {
                // A plain Button gives null here, which leaves Colors unset.
                GradientButton view = e.NewElement as GradientButton;

                if (view != null)
                {
                    Colors = view.Colors;
                    Mode = view.Mode;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
