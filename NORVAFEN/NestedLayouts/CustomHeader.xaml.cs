/*
 * A header grid with a bindable Title and a cart area bound to the shared cart view model from
 * HomeDetail. Tapping the cart either pushes a new CartPage or moves to one already in the
 * navigation stack.
 */
using System;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.Helpers;
using NORVAFEN.ViewModels;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomHeader : Grid
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(string), "", BindingMode.OneWay, null);
        public CartViewModel ViewModel;

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); OnPropertyChanged("Title"); }
        }

        public CustomHeader()
        {
            InitializeComponent();
            // Reads HomeDetail.cartViewModel once, when the header is built, so it must already be
            // set by then.
            ViewModel = HomeDetail.cartViewModel;
            CartView.BindingContext = ViewModel;
            // The header binds to itself so its XAML can reach Title, while CartView keeps the
            // cart view model set just before.
            BindingContext = this;
        }

        async void CartClicked(object sender, EventArgs e)
        {
            // Keeps a second CartPage from being pushed when one is already in the stack.
            if (!UtilHelper.isPageAlreadyExist(typeof(CartPage), this.Navigation))
            {
                await Navigation.PushAsync(new CartPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(CartPage), this.Navigation);
            }
        }
    }
}
