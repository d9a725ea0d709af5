/*
 * Payment page whose tap handler leads to the card page, pushing a new CardPage or handing
 * navigation to UtilHelper.MoveToPage, depending on what UtilHelper reports about the current
 * stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NORVAFEN.Helpers;
using Rg.Plugins.Popup.Extensions;
using NORVAFEN.LanguageResources;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {

        public PaymentPage()
        {
            InitializeComponent();
        }

        private async void StripeTapped(object sender, EventArgs e)
        {
            // A new CardPage is pushed only when the helper reports none for this Navigation;
            // otherwise no new instance is created.
            if (!UtilHelper.isPageAlreadyExist(typeof(CardPage), Navigation))
            {
                await Navigation.PushAsync(new CardPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(CardPage), Navigation);
            }
        }

    }

}
