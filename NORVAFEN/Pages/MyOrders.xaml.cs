/*
 * Loads the logged-in user's orders into the page's list as soon as the page is built. A loader is
 * shown first, then the API call runs on a worker thread. When the call ends, the outcome is
 * handed back to the main thread. There the loader is hidden, and the page either binds the list
 * or shows an alert.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrders : ContentPage
    {
        public MyOrders()
        {
            InitializeComponent();
            // The call is not awaited, so the constructor returns before the orders arrive.
            GetMyOrders();
        }

        private async void GetMyOrders()
        {
            IO.Swagger.Model.ResultEnOrder result = null;
            await Helpers.LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    IO.Swagger.Api.DefaultApi client = new IO.Swagger.Api.DefaultApi();
                    // If there is no login, id 0 is sent.
                    result = await client.DefaultGetMyOrdersAsync(Utils.Util.GetLogin()?.Id ?? 0);
                }
                catch
                {
                    // Here result stays null, so the continuation's branches skip it; this block
                    // alone hides the loader and alerts.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Data takes priority over a message; a non-null result with neither gets the
                    // generic alert.
                    if (result != null && result.Data != null)
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        listView.ItemsSource = result.Data;
                    }
                    else if(result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
    }
}
