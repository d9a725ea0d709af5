/*
 * Turns a GradientShadowEffet's settings into a native shadow on the Android view the effect is
 * attached to: Radius sets the elevation, the two distances set extra Z height, and Color sets
 * both shadow colors.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using System.Linq;

[assembly: ExportEffect(typeof(GradientShadowEffetRenderer), nameof(GradientShadowEffet))]
namespace NORVAFEN.Droid.Renderers
{
    public class GradientShadowEffetRenderer : PlatformEffect
    {
        public GradientShadowEffetRenderer()
        {

        }

        protected override void OnAttached()
        {
            try
            {
                // Control is null for layouts and other containers, so the Container view takes
                // the shadow instead.
                var view = Control ?? Container;

                // Only the first GradientShadowEffet on the element is used; with none, the view
                // is left unchanged.
                GradientShadowEffet effect = (GradientShadowEffet)Element.Effects.FirstOrDefault(e => e is GradientShadowEffet);

                if (effect != null)
                {
                    var radius = effect.Radius;

                    // Elevation takes the radius. TranslationZ averages the two distances, so 4
                    // and 8 give 6.
                    view.Elevation = radius;
                    view.TranslationZ = (effect.DistanceX + effect.DistanceY) / 2f;

                    // These shadow color setters exist only from Android API level 28.
                    view.SetOutlineAmbientShadowColor(effect.Color.ToAndroid());
                    view.SetOutlineSpotShadowColor(effect.Color.ToAndroid());
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged; values set before the failing call, such as Elevation,
                // stay on the view.
                Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        {

        }
    }
}
