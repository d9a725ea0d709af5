/*
 * Paints a gradient background on any view that carries a GradientEffect. When the effect
 * attaches, OnAttached reads the effect's colors, stop locations and direction and passes them to
 * a GradientShaderFactory inside a rectangular PaintDrawable, which becomes the view's background.
 * Android then calls the factory's Resize with the drawable's size, so the gradient's endpoints
 * follow the view's actual width and height rather than values fixed at attach time.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using Android.Graphics.Drawables.Shapes;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;

[assembly: ExportEffect(typeof(NORVAFEN.Droid.Renderers.GradientEffectRenderer), nameof(GradientEffect))]
namespace NORVAFEN.Droid.Renderers
{
    public class GradientEffectRenderer : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                // Takes the first GradientEffect on the element; if there is none, the reads below
                // throw and the catch leaves the view's background as it was.
                GradientEffect effect = (GradientEffect)Element.Effects.FirstOrDefault(e => e is GradientEffect);

                // Effects on layouts have no Control, so the gradient goes on the Container
                // instead.
                Android.Views.View view = (Control == null) ? Container : Control;

                // Converts each Forms color to the packed ARGB int that LinearGradient takes; the
                // order of ColorList is the order along the gradient.
                int[] colors = effect.ColorList.Select(i => i.ToAndroid().ToArgb()).ToArray();
                PaintDrawable gradient = new PaintDrawable();
                gradient.Shape = new RectShape();
                // Mirror tiling reflects the gradient beyond its endpoints; LocationList is passed
                // as the stop positions and must be null or the same length as colors.
                gradient.SetShaderFactory(new GradientShaderFactory(colors, effect.LocationList, Shader.TileMode.Mirror, effect.Mode));
                view.SetBackgroundDrawable(gradient);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Nothing is undone on detach, so the gradient background stays on the view after the
        /// effect is removed.
        /// </summary>
        protected override void OnDetached()
        {

        }
    }

    /// <summary>
    /// Builds a LinearGradient sized to the drawable each time Android asks for a shader, picking
    /// the start and end points from the gradient mode.
    /// </summary>
    internal class GradientShaderFactory : ShapeDrawable.ShaderFactory
    {
        private readonly Shader.TileMode _tileMode;
        private readonly int[] _colors;
        private readonly float[] _locations;
        private readonly GradientMode _gradientMode;

        internal GradientShaderFactory(int[] colors, float[] locations, Shader.TileMode tileMode, GradientMode gradientMode)
        {
            _colors = colors;
            _locations = locations;
            _tileMode = tileMode;
            _gradientMode = gradientMode;
        }

        /// <summary>
        /// The endpoints are corners or edges of the drawable: for TopLeftToBottomRight on a
        /// 200x100 drawable the gradient line runs from (0,0) to (200,100).
        /// </summary>
        public override Shader Resize(int width, int height)
        {
            Shader newShader;

            switch (_gradientMode)
            {
                // Any mode not matched below, LeftToRight included, runs from the left edge to the
                // right edge along y = 0.
                default:// LeftToRight
                    newShader = new Android.Graphics.LinearGradient(0, 0, width, 0, _colors, _locations, _tileMode);
                    break;

                case GradientMode.RightToLeft:
                    newShader = new Android.Graphics.LinearGradient(width, 0, 0, 0, _colors, _locations, _tileMode);
                    break;

                case GradientMode.BottomToTop:
                    newShader = new Android.Graphics.LinearGradient(0, height, 0, 0, _colors, _locations, _tileMode);
                    break;

                case GradientMode.TopToBottom:
                    newShader = new Android.Graphics.LinearGradient(0, 0, 0, height, _colors, _locations, _tileMode);
                    break;

                case GradientMode.BottomRightToTopLeft:
                    newShader = new Android.Graphics.LinearGradient(width, height, 0, 0, _colors, _locations, _tileMode);
                    break;

                case GradientMode.BottomLeftToTopRight:
                    newShader = new Android.Graphics.LinearGradient(0, height, width, 0, _colors, _locations, _tileMode);
                    break;

                case GradientMode.TopRightToBottomLeft:
                    newShader = new Android.Graphics.LinearGradient(width, 0, 0, height, _colors, _locations, _tileMode);
                    break;

                case GradientMode.TopLeftToBottomRight:
                    newShader = new Android.Graphics.LinearGradient(0, 0, width, height, _colors, _locations, _tileMode);
                    break;

            }

            return newShader;
        }
    }
}
