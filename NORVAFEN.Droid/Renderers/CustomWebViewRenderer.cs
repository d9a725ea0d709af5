/*
 * Sets up the native Android WebView behind a CustomWebView. It turns off file-URL access from
 * file pages, turns on JavaScript and plugins, then loads the control's Url, whenever the renderer
 * gets an element while the native view exists.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Android.Webkit;
using NORVAFEN.Utils;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Android.Content.Context context) : base(context)
        {
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                CustomWebView webView = Element as CustomWebView;
                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                Control.Settings.AllowFileAccessFromFileURLs = false;
                Control.Settings.JavaScriptEnabled = true;
                 Control.Settings.SetPluginState(WebSettings.PluginState.On);
                // Element must be a CustomWebView here, since the as-cast above would otherwise
                // leave webView null.
                Control.LoadUrl(webView.Url);
            }
        }
    }
}
