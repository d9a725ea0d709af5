/*
 * Exposes gradient settings on a routing effect: comma-separated strings become arrays of colors
 * and stop positions, and a mode comes from the enum below.
 */
using Xamarin.Forms;
using System.Globalization;
using System.Linq;

namespace NORVAFEN.Controls
{
    public partial class GradientEffect: RoutingEffect
    {
        public string Colors { get { return colors;} }
        public GradientMode Mode { get { return mode; } }
        public Color[] ColorList { 
            get {
                    // The string is parsed again on every read, and each entry is trimmed first,
                    // so "#FF0000, #0000FF" yields two colors.
                    return Colors.Split(',').Select(i => Color.FromHex(i.Trim())).ToArray();
                } 
            }
        public string Locations { get {return locations; } }

        public float[] LocationList { get {
                    // Invariant culture keeps "0.5" meaning one half whatever the device locale.
                    return Locations.Split(',').Select(i => float.Parse(i, CultureInfo.InvariantCulture)).ToArray();
                } 
            }
    }

    public enum GradientMode {
        Horizontal,
        Vertical,
        LeftDiagonal,
        RightDiagonal,
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
        BottomRightToTopLeft,
        BottomLeftToTopRight,
        TopRightToBottomLeft,
        TopLeftToBottomRight
    }
}
