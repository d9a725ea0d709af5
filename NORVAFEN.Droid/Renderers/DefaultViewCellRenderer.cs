/*
 * Registers a renderer for every Xamarin.Forms ViewCell on Android whose only override passes
 * straight through to the base ViewCellRenderer.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Views;
using Android.Content;

[assembly: ExportRenderer(typeof(ViewCell), typeof(NORVAFEN.Droid.Renderers.DefaultViewCellRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class DefaultViewCellRenderer : ViewCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // convertView is handed on unchanged, leaving the recycling of cell views to the base
            // renderer.
            return base.GetCellCore(item, convertView, parent, context);
        }
    }
}
