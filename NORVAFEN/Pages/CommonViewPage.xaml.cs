/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using NORVAFEN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonViewPage : ContentPage
    {
        public CommonViewPage()
        {
            // Builds the controls declared in XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
