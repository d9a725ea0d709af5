/*
 * Checks a key typed by the user against the server for the logged-in user. On success it saves
 * the key into the stored login and opens the course tabs for this popup's lesson and title. The
 * server call runs on a background task, and its outcome is handled back on the main thread.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.Controls;
using IO.Swagger.Api;
using NORVAFEN.Utils;
using System.Net.Http;
using NORVAFEN.Helpers;
using IO.Swagger.Model;
using NORVAFEN.Pages;

namespace NORVAFEN.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterKeyPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The caller sets this and CourseTitle before the key is accepted, because both are passed
        /// to CourseTabPage.
        /// </summary>
        public EnLesson Lesson;
        public string CourseTitle;
        public EnterKeyPopup()
        {
            InitializeComponent();
        }

        private async void AddTapped(object sender, EventArgs e)
        {
            var view = sender as GradientLayout;
            await view.FadeTo(0.5, 100, Easing.Linear);
            await view.FadeTo(1, 100, Easing.Linear);
            // After the fade, an empty or null box does nothing, so no request is sent.
            if (!string.IsNullOrEmpty(KeyBox.Text))
            {
                await AddNewForumDisscussion();
            }
        }

        async Task AddNewForumDisscussion()
        {
            DefaultApi _api = new DefaultApi();

            IO.Swagger.Model.Result result = null;
            await LoaderHelper.ShowLoader();
            await System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    result = await _api.DefaultGetIsValidKeyAsync(Util.GetLogin().Id, KeyBox.Text);
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only a Message exactly equal to "Success" accepts the key. Any other message
                    // is shown as the error text, and an empty one gets a generic alert. A null
                    // result matches no branch, so the exception alert is not repeated.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.Equals("Success"))
                    {
                        var login = Util.GetLogin();
                        // The key is written back through SetLogin so the saved login keeps it.
                        login.Key = KeyBox.Text;
                        Util.SetLogin(login);
                        await Navigation.PushAsync(new CourseTabPage(CourseTitle, Lesson));
                        await LoaderHelper.HideLoader();
                        await PopupNavigation.Instance.PopAsync();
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
    }
}
