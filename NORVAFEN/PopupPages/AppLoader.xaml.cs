/*
 * Code-behind for a Rg.Plugins.Popup page whose content comes from XAML compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppLoader : PopupPage
    {
        public AppLoader()
        {
            // Builds the XAML-defined content, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
