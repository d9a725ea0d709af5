/*
 * Shows the discussions of one forum. The constructor starts a load without waiting for it: a
 * loader appears, the API is called on a worker thread, and a continuation on the main thread
 * either binds the results to listView or shows an error. Before binding, the last item is dropped
 * and each item gets a random color. The add-discussion popup receives the same bound collection,
 * and the field holding it stays null until a load succeeds.
 */
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Rg.Plugins.Popup.Services;
using NORVAFEN.PopupPages;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForumsPage : ContentPage
    {
        DefaultApi api;
        ObservableCollection<EnForumDiscussion> Discussions { get; set; }
        EnForum Forum;
        public ForumsPage(EnForum forum)
        {
            InitializeComponent();
            Title = forum.Title;
            BindingContext = forum;
            Forum = forum;
            api = new DefaultApi();
            // The returned task is discarded, so the page appears before any data arrives.
            var _ = Task.Run(async () =>
            {
                await getForumDiscussion(forum.Id);
            });
        }

        private async Task getForumDiscussion(long? id)
        {
            ResultEnForumDiscussion result = null;
            await NORVAFEN.Helpers.LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    // The cast keeps null as null; ids beyond the int range wrap, because casts
                    // are unchecked by default.
                    result = await api.DefaultGetForumDiscussionsAsync((int?)id);
                }
                catch (Exception e)
                {
                    // After an exception result stays null, so every branch in the continuation is
                    // skipped and only this handler hides the loader.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NORVAFEN.Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_) =>
            {
                // ContinueWith runs whether the task succeeded or not; the view work is sent to
                // the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result != null && result.Data != null)
                    {
                        await NORVAFEN.Helpers.LoaderHelper.HideLoader();

                        // On an empty list LastOrDefault yields null, Remove(null) returns false,
                        // and the list stays empty.
                        result.Data.Remove(result.Data.LastOrDefault());
                        result.Data.ForEach(x => x.Color = GetRandomColor());
                        Discussions = new ObservableCollection<EnForumDiscussion>(result.Data);
                        BindableLayout.SetItemsSource(listView, Discussions);
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await NORVAFEN.Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await NORVAFEN.Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
        /// <summary>
        /// A single shared instance means successive calls continue one sequence instead of
        /// creating a new generator each time.
        /// </summary>
        static readonly Random random = new Random();
        private string GetRandomColor()
        {
            // Each channel is 0–255.
            var color = Color.FromRgb(random.Next(256), random.Next(256), random.Next(256));
            return color.ToHex();
        }
        private async void AddNewDiscussionTapped(object sender, EventArgs e)
        {
            // Discussions is still null if this is tapped before the load finishes.
            await PopupNavigation.Instance.PushAsync(new AddDiscussionPopup(Forum.Id, Discussions));
        }
    }
}
