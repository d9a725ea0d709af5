using NORVAFEN.Utils;
using Xamarin.Forms;

namespace NORVAFEN.LanguageResources
{
    public static class Fonts
    {
        // FontAwesome arrow pointing forward: right, or left in a right-to-left language.
        public static string Arrow => Util.Direction == FlowDirection.RightToLeft ? "\uf060" : "\uf061";
    }
}
