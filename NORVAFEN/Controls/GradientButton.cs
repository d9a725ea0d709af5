/*
 * Button holding an array of gradient colours, empty unless set, and a stacking direction that
 * defaults to left-to-right. Both are plain properties.
 */
using NORVAFEN.Enums;
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class GradientButton : Button
    {
        public Color[] Colors { get; set; } = new Color[0];

        public GradientColorStackMode Mode { get; set; } = GradientColorStackMode.LeftToRight;
    }
}
