/*
 * Builds a ChatVM from the given login, hands it the page's list control, binds the page to it,
 * and forwards appearing and disappearing events to it.
 */
using IO.Swagger.Model;
using Rg.Plugins.Popup.Services;
using NORVAFEN.Controls;
using NORVAFEN.LanguageResources;
using NORVAFEN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage
    {
        public ChatVM ViewModel { get; set; }
        public ChatPage(EnLogin user)
        {
            InitializeComponent();

            ViewModel = new ChatVM(user);

            // The view model gets a direct reference to the XAML list control, which exists only
            // after InitializeComponent has run.
            ViewModel.ListView = listView;
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.OnDisAppearing();
        }
    }
}
