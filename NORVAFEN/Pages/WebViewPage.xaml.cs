/*
 * Shows web content in a custom web view, either from a URL passed to the constructor or as
 * complaint-policy HTML fetched from the API. The URL constructor also keeps the address so a tap
 * can open it in the system browser. The parameterless constructor shows a loader, fetches on a
 * worker thread, and then hands the result back to the main thread to render or to report an
 * error.
 */
using System;
using IO.Swagger.Api;
using IO.Swagger.Model;

using NORVAFEN.Controls;
using NORVAFEN.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class  WebViewPage : ContentPage
    {
        /// <summary>
        /// Set only by the URL constructor and read by onExternalTapped; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        string URL;
        public WebViewPage(string url)
        {
            InitializeComponent();                       
            customWebView.Source = url;
            customWebView.Url = url;
            URL = url;
        }

        public WebViewPage()
        {

            InitializeComponent();
            this.Title = "Selmerix Complaint Policy";
            ToolbarItems.Clear();
            // This is async void, so the constructor returns before the policy arrives.
            GetComplaintPolicy();
        }

        /// <summary>
        /// Runs after any navigation, including loading the fetched HTML.
        /// </summary>
        async void customWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            await LoaderHelper.HideLoader();
        }

        async void onExternalTapped(object sender, EventArgs e)
        {
            try
            {
                // Errors from opening the browser are caught and ignored.
                await Xamarin.Essentials.Browser.OpenAsync(URL, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
            }
        }

        private async void GetComplaintPolicy()
        {
            // Written on the worker thread and read in the continuation, which runs only after
            // that task finishes.
            Result responseInfo = null;

            await LoaderHelper.ShowLoader();
            // Exceptions are caught inside the task, so the continuation runs whether or not the
            // call succeeded.
            await Task.Run(async () =>
            {
                try
                {
                    var api = new DefaultApi();
                    responseInfo = await api.DefaultGetComplaintPolicyAsync();
                }
                catch (Exception ex)
                {
                    // On failure responseInfo stays null, so the continuation only hides the
                    // loader again and shows no second alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await this.DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_ =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoaderHelper.HideLoader();
                    if (responseInfo != null && responseInfo.Data != null)
                    {
                        // Data is converted to a string and rendered as raw HTML, and the return
                        // skips the error branches.
                        string text = responseInfo.Data.ToString();
                        customWebView.Source = new HtmlWebViewSource() { Html = text };
                        return;
                    }
                    else if (responseInfo != null && !String.IsNullOrEmpty(responseInfo.Message))
                    {
                        await this.DisplayAlert("Error", responseInfo.Message, "Ok");
                    }
                    else if (responseInfo != null)
                    {
                        // A result that has neither data nor a message gets a generic alert.
                        await this.DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });

            });

        }

    }
}
