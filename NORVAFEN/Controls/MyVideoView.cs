/*
 * View subclass holding only a plain, non-bindable Url text.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class MyVideoView : View
    {
        public string Url { get; set; }
    }
}
