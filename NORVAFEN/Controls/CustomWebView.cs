/*
 * WebView subclass that adds a plain, non-bindable Url text property.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomWebView : WebView
    {
        public string Url { get; set; } = "";
    }
}
