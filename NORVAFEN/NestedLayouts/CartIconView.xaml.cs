/*
 * Shows a cart icon bound to the cart view model held by HomeDetail; tapping it opens the cart
 * page, reusing one already on the navigation stack.
 */
using NORVAFEN.Helpers;
using NORVAFEN.Pages;
using NORVAFEN.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartIconView : Grid
    {
        public CartViewModel viewModel;
        public CartIconView()
        {
            InitializeComponent();
            // Reads HomeDetail's view model at construction, so it must be set before this view is
            // created.
            viewModel = HomeDetail.cartViewModel;
            BindingContext = viewModel;
        }

        private async void CartClicked(object sender, EventArgs e)
        {
            // Checking first keeps a second CartPage off the stack.
            if (!UtilHelper.isPageAlreadyExist(typeof(CartPage), Navigation))
            {
                await Navigation.PushAsync(new CartPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(CartPage), Navigation);
            }
        }

    }
}
