/*
 * Shows a Xamarin.Forms bundle list with a sort picker and a cart badge on the toolbar. The cart
 * count in HomeDetail.cartViewModel sets the badge when the page is built and again each time it
 * appears. Choosing a bundle or tapping the cart goes to BundlePage or CartPage, and reuses that
 * page if it is already on the navigation stack instead of pushing a second copy.
 */
using NORVAFEN.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.Utils;
using NORVAFEN.Interfaces;
using NORVAFEN.Helpers;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BundlesPage : ContentPage
    {
        /// <summary>
        /// Four localized sort labels bound to SortListView, with the "none" option first.
        /// </summary>
        List<string> sortList { get; set; }
        private IToolbarItemBadge toolbarItemBadge;
        public BundlesPage()
        {
            InitializeComponent();
            toolbarItemBadge = DependencyService.Get<IToolbarItemBadge>();
            // The badge is set only when the cart holds items; a count of zero leaves it
            // unchanged.
            if (HomeDetail.cartViewModel.Count > 0)
            {
                // The badge goes on the first toolbar item, so the XAML must declare at least one
                // or First() throws.
                toolbarItemBadge.SetBadge(this, ToolbarItems.First(),HomeDetail.cartViewModel.Count.ToString(), Color.Black, Color.White);
            }

            sortList = new List<string>() { LanguageResources.LangResource.None, LanguageResources.LangResource.Popular,
                LanguageResources.LangResource.Trending, LanguageResources.LangResource.Featured };

            BindableLayout.SetItemsSource(SortListView, sortList);

        }

        async void BundleSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            // Clearing SelectedItem raises this handler again with null, and this return keeps
            // that second call from navigating.
            if (e.SelectedItem == null)
            {
                return;
            }

            if (!UtilHelper.isPageAlreadyExist(typeof(BundlePage), Navigation))
            {
                await Navigation.PushAsync(new BundlePage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(BundlePage), Navigation);
            }
        }
        void SortByClicked(object sender, EventArgs e)
        {
            // A tapped sort label carries its option string as BindingContext; any other sender
            // only toggles the list.
            if (sender.GetType() == typeof(Label))
            {
                string lbl = ((Label)sender).BindingContext as string;
                SortByTxt.Text = lbl;
            }

            // Because this toggles, picking an option also closes the list.
            SortByList.IsVisible = !SortByList.IsVisible;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android)
            {
                // Android waits one second before refreshing the badge, so a count changed on
                // another page shows on return.
                await System.Threading.Tasks.Task.Delay(1000);
            }

            if (HomeDetail.cartViewModel.Count > 0)
            {
                toolbarItemBadge.SetBadge(this, ToolbarItems.First(), HomeDetail.cartViewModel.Count.ToString(), Color.Black, Color.White);
            }

        }
        private async void CartClicked(object sender, System.EventArgs e)
        {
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
