/*
 * Login screen that checks that both fields are filled, sends the credentials to the login API on
 * a background task and, on success, stores the first returned login and replaces the app's root
 * page with Home. Results from the API are handled in a continuation off the UI thread, so every
 * UI change there is posted back to the main thread. Failures appear either in the inline error
 * label or in an alert.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using Xamarin.Forms;

namespace NORVAFEN
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when either field is null or empty, so whitespace-only input still passes.
        /// </summary>
        bool IsEmptyFields => string.IsNullOrEmpty(Email_Entry.Text) || string.IsNullOrEmpty(Password_Entry.Text);

        void ViewPass_Tapped(object sender, EventArgs e)
        {
            Password_Entry.IsPassword = !Password_Entry.IsPassword;
        }

        async void SignInTapped(object sender, EventArgs e)
        {
            // Clears any earlier message before validating, so a stale error never stays next to a
            // new attempt.
            ErrorLbl.IsVisible = false;
            if (IsEmptyFields)
            {
                showError("Please enter email & password");
            }
            else
            {
                await SigninUser();
            }


        }

        async Task SigninUser()
        {
            ResultEnLogin result = null;
            DefaultApi api = new DefaultApi();
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    // If this throws, result stays null, and the continuation then does nothing
                    // because the catch already hid the loader.
                    result = await api.DefaultLoginAsync(Email_Entry.Text, Password_Entry.Text);
                }
                catch (Exception e)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            })
            .ContinueWith(async _res =>
            {
                if (result != null && result.Data != null && result.Data.Any())
                {
                    // Only the first entry of Data is used.
                    var login = result.Data.FirstOrDefault();

                    if (login.RoleId == null)
                    {
                        // A missing RoleId is stored as 3 before the login is saved.
                        login.RoleId = 3;
                    }
                    Util.SetLogin(login);

                    await APIHelper.GetIsEncypted();

                    // The stored FCM token is passed on only when it is non-empty, after the login
                    // has been saved.
                    if (!string.IsNullOrEmpty(Util.GetFCMToken()))
                    {
                        UtilHelper.HandleFCMToken(Util.GetFCMToken());
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        Application.Current.MainPage = new NavigationPage(new Pages.Home());
                    });
                }
                else
                {
                    // A server-supplied message goes to the inline label. A result with no message
                    // falls through to a generic alert.
                    if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await LoaderHelper.HideLoader();
                            ErrorLbl.IsVisible = true;
                            ErrorLbl.Text = result.Message;
                        });
                    }
                    else if (result != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await LoaderHelper.HideLoader();
                            await DisplayAlert("Error", "Some error occured", "Ok");
                        });
                    }
                }
            });
        }

        void SignupTapped(object sender, EventArgs e)
        {
            // Replaces the whole navigation stack, so Back does not return to this page.
            Application.Current.MainPage = new NavigationPage(new Pages.SignUpPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Email_Entry.Focus();
        }

        void showError(string ErrorMessage)
        {
            ErrorLbl.IsVisible = true;
            ErrorLbl.Text = ErrorMessage;
        }
    }
}
