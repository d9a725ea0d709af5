/*
 * Frame subclass with no added members, distinct only by its type.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class ShadowFrame : Frame
    {
    }
}
