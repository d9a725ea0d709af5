/*
 * Code-behind for a Xamarin.Forms content page whose layout comes from its compiled XAML.
 */
using NORVAFEN.NestedLayouts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BundlePage : ContentPage
    {

        public BundlePage()
        {
            // This builds the XAML-declared elements, so any constructor code touching them must
            // come after it.
            InitializeComponent();
        }

        private async void BundleSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

    }

}
