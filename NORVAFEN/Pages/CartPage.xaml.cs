/*
 * Handles the cart's order-confirmation tap by briefly dimming the tapped control, then either
 * pushing a new PaymentPage or calling UtilHelper.MoveToPage, depending on what
 * UtilHelper.isPageAlreadyExist reports.
 */
using NORVAFEN.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        public CartPage()
        {
            InitializeComponent();
        }

        async void ConfirmOrderTapped(object sender, EventArgs e)
        {
            var view = sender as Controls.GradientLayout;
            // The two awaited 100 ms fades run in sequence, so navigation starts only after about
            // 200 ms of feedback.
            await view.FadeTo(0.5, 100, Easing.Linear);
            await view.FadeTo(1, 100, Easing.Linear);
            {
                if (!UtilHelper.isPageAlreadyExist(typeof(PaymentPage), Navigation))
                {
                    await Navigation.PushAsync(new PaymentPage());
                }
                else
                {
                    UtilHelper.MoveToPage(typeof(PaymentPage), Navigation);
                }
            }
        }
    }
}
