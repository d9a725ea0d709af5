/*
 * Frame with a plain, non-bindable colour property that is black unless set.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomShadowFrame : Frame
    {
        public Color color { get; set; } = Color.Black;
    }
}
