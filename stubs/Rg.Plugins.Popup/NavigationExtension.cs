// Stand-in for Rg.Plugins.Popup.Extensions: the app imports the namespace but calls none of its INavigation extensions.
namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
    }
}
