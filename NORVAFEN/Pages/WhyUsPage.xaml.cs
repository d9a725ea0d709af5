/*
 * Builds a Xamarin.Forms page from its XAML, which the attribute compiles at build time.
 */
using NORVAFEN.LanguageResources;
using NORVAFEN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhyUsPage : ContentPage
    {
        public WhyUsPage()
        {
            // Loads the controls declared in the XAML; they are not set up before this call.
            InitializeComponent();
        }
    }
}
