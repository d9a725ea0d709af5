/*
 * Defines a content page built from its compiled XAML markup, with an event handler for list
 * selection changes whose body takes no action.
 */
using NORVAFEN.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BundleePage : ContentPage
    {
        #region CTor

        public BundleePage()
        {
            // Creates the controls declared in the XAML, so named elements can only be used after
            // this call.
            InitializeComponent();
        }
        #endregion



        #region Methods
        async void BundleSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        #endregion

    }
}
