/*
 * Code-behind for a Xamarin.Forms page whose controls are declared in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.ViewModels;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {        
        public EditProfilePage()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
