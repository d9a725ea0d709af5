/*
 * Implements a sign-up screen that checks the entry fields and then registers the user through the
 * generated API client. SignUpTapped clears any earlier error and runs its checks in order: empty
 * fields, phone format, then email. The first failing check shows its message through showError,
 * and only when all checks pass does it await SignUpUser. SignUpUser shows a loader, calls the API
 * on a background task, and reads the shared result in a continuation, sending each UI change to
 * the main thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NORVAFEN.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
        bool isEmptyFields
        {
            get
            {
                // A field counts as empty only when its text is null or ""; text made only of
                // whitespace passes.
                return string.IsNullOrEmpty(FirstName_Entry.Text) || string.IsNullOrEmpty(LastName_Entry.Text) ||
                    string.IsNullOrEmpty(Phone_Entry.Text) || string.IsNullOrEmpty(Password_Entry.Text) || string.IsNullOrEmpty(Email_Entry.Text);
            }
        }

        bool isValidNumber
        {
            // For example, "03001234567" passes, while "3001234567" fails with 10 characters. Only
            // the prefix and length are checked, not that the characters are digits.
            get { return Phone_Entry.Text.StartsWith("03") && Phone_Entry.Text.Length == 11; }
        }
        public SignUpPage()
        {
            InitializeComponent();
        }
        private async void SignUpTapped(object sender, EventArgs e)
        {
            ErrorLbl.IsVisible = false;

            // This check must come first because isValidNumber calls StartsWith on
            // Phone_Entry.Text, which would throw if the text were null.
            if (isEmptyFields)
            {
                showError("Please input data in all fields");
            }
            else if (!isValidNumber)
            {
                showError("Please enter valid mobile number");
            }
            else if (!Helpers.UtilHelper.isValidEmail(Email_Entry.Text))
            {
                showError("Please enter valid email address");
            }
            else
            {
                await SignUpUser();
            }

        }

        private void showError(string ErrorMessage)
        {
            ErrorLbl.IsVisible = true;
            ErrorLbl.Text = ErrorMessage;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FirstName_Entry.Focus();
        }

        private async Task SignUpUser()
        {
            // The lambda inside Task.Run writes this variable, and the continuation reads it after
            // that task completes.
            IO.Swagger.Model.ResultEnLogin result = null;
            IO.Swagger.Api.DefaultApi api = new IO.Swagger.Api.DefaultApi();

            await LoaderHelper.ShowLoader();

            await Task.Run(async () => {
                try
                {
                    IO.Swagger.Model.EnSignup signup = new IO.Swagger.Model.EnSignup()
                    {
                        Email = Email_Entry.Text,
                        FirstName = FirstName_Entry.Text,
                        LastName = LastName_Entry.Text,
                        Password = Password_Entry.Text,
                        PhoneNum = Phone_Entry.Text,
                    };

                    result = await api.DefaultSignupAsync(signup);
                }
                catch (Exception e)
                {
                    // After an exception, result stays null, so no branch in the continuation
                    // runs; this handler has to hide the loader itself.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_) =>
            {


                // The continuation runs off the UI thread, so every page update below goes through
                // BeginInvokeOnMainThread.
                if (result != null && result.Data != null && result.Data.Any())
                {

                    // Only the first returned record is stored as the login.
                    Utils.Util.SetLogin(result.Data.FirstOrDefault());

                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        await LoaderHelper.HideLoader();
                        // Replacing MainPage drops this page from navigation, so going back cannot
                        // return to sign-up.
                        Application.Current.MainPage = new NavigationPage(new Home());
                    });



                }
                else if (result != null && !string.IsNullOrEmpty(result.Message))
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
                    // This branch handles a reply with no data and no message.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");

                    });


                }
            });

        }

        private void SignInTapped(object sender, EventArgs e)
        {

            Application.Current.MainPage = new NavigationPage(new MainPage());
        }
    }
}
