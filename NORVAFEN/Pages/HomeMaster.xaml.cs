/*
 * Menu page that binds to the view model held by Home and exposes its menu list through a public
 * field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.ViewModels;
namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeMaster : ContentPage
    {
        public ListView ListView;

        public MainPageVM MainPageVM { get; set; }


        public HomeMaster()
        {
            InitializeComponent();
            // Home.MainPageVM must be assigned before this constructor runs, or the binding
            // context is null.
            MainPageVM = Home.MainPageVM;
            BindingContext = MainPageVM;
            ListView = MenuItemsListView;
        }
    }
}
