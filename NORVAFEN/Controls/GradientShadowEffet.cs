/*
 * RoutingEffect that resolves to the platform effect registered as NORVAFEN.GradientShadowEffet.
 * Its radius, offsets and colour are plain properties.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class GradientShadowEffet : RoutingEffect
    {
        public float Radius { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }

        public Color Color { get; set; }

        public GradientShadowEffet() : base("NORVAFEN.GradientShadowEffet")
        {
        }
    }
}
