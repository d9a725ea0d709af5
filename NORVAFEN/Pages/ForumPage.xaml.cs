/*
 * Loads the forum list from the API each time the page appears and opens pages to add a forum or
 * view one. OnAppearing calls getForums, which shows a loader and runs the request on a background
 * task. A continuation then stores the results in Forums and binds them to listView on the main
 * thread. AddNewTapped hands that same collection to AddNewForum, so it is null until a load
 * succeeds. Tapping again calls MoveToPage instead of pushing a second copy of a page already on
 * the stack.
 */
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Controls;
using NORVAFEN.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForumPage : ContentPage
    {
        /// <summary>
        /// Replaced with a new collection on each successful load, so a page given the old one
        /// keeps the old instance.
        /// </summary>
        private ObservableCollection<EnForum> Forums { get; set; }
        public ForumPage() => InitializeComponent();

        async void AddNewTapped(object sender, EventArgs e)
        {
            var view = sender as GradientLayout;
            // The two fades dim and restore the tapped layout as press feedback before navigating.
            await view.FadeTo(0.5, 100, Easing.Linear);
            await view.FadeTo(1, 100, Easing.Linear);
            if (!Helpers.UtilHelper.isPageAlreadyExist(typeof(AddNewForum), Navigation))
                await Navigation.PushAsync(new AddNewForum(Forums));
            else
                Helpers.UtilHelper.MoveToPage(typeof(AddNewForum), Navigation);
        }
        async void ForumTapped(object sender, EventArgs e)
        {
            // The Frame's BindingContext is the EnForum item the bindable layout rendered it for.
            var item = (sender as Frame).BindingContext as EnForum;
            if (!Helpers.UtilHelper.isPageAlreadyExist(typeof(ForumsPage), Navigation))
                await Navigation.PushAsync(new ForumsPage(item));
            else
                Helpers.UtilHelper.MoveToPage(typeof(ForumsPage), Navigation);
        }
        async Task getForums()
        {
            var api = new DefaultApi();
            ResultEnForum result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetForumsAsync();
                }
                catch (Exception)
                {
                    // On an exception result stays null, so the continuation does nothing and the
                    // loader must be hidden here.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }

            }).ContinueWith(_ =>
            {
                // Runs after the task whether or not the request failed, and moves UI work back to
                // the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // With Data present the list is bound. With Data null and a Message, that
                    // message is shown. A null result skips every branch because the catch block
                    // has already handled it.
                    if (result != null && result.Data != null)
                    {
                        Forums = new ObservableCollection<EnForum>(result.Data);
                        BindableLayout.SetItemsSource(listView, Forums);
                        await LoaderHelper.HideLoader();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });

        }
        /// <summary>
        /// The reload runs on every appearance, including the return from AddNewForum or
        /// ForumsPage.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await getForums();
        }
    }
}
