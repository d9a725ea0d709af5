/*
 * Lets a logged-in user change their password. The tap handler checks the three entries in order:
 * none empty, new and repeat equal, new at least six characters. Only then does UpdatePassword
 * send the user's id, old password and new password to the API on a background task. A
 * continuation moves the outcome back to the main thread, hides the loader and shows an alert,
 * popping the page on success.
 */
using System;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        /// <summary>
        /// True if any of the three entries is null or empty; it is checked first so
        /// IsPasswordMatch never calls Equals on a null Text.
        /// </summary>
        private bool EmptyFields =>
            string.IsNullOrEmpty(oldPassword_entry.Text) || string.IsNullOrEmpty(newPassword_entry.Text) || string.IsNullOrEmpty(repeatPassword_entry.Text);
    
        /// <summary>
        /// Only safe after EmptyFields is false, since newPassword_entry.Text must be non-null.
        /// </summary>
        private bool IsPasswordMatch =>
            newPassword_entry.Text.Equals(repeatPassword_entry.Text);

        public ChangePassword()
        {
            InitializeComponent();
        }

        async void changePassTapped(object sender, EventArgs e)
        {
            if (EmptyFields)
            {
                await DisplayAlert("Error", "Please fill all fields", "Ok");
                return;
            }

            if (!IsPasswordMatch)
            {
                await DisplayAlert("Error", "Password do not match", "Ok");
                return;
            }

            // Example: "abc12" (5 characters) is rejected, "abc123" (6) passes.
            if (newPassword_entry.Text.Length < 6)
            {
                await DisplayAlert("Error", "Please enter minimum 6 character password", "Ok");
                return;
            }

            await UpdatePassword();
        }

        async System.Threading.Tasks.Task UpdatePassword()
        {
            DefaultApi api = new DefaultApi();
    
            await LoaderHelper.ShowLoader();
            // Shared between the background lambda and the continuation, which reads it only after
            // the lambda has finished.
            Result result = null;
            
            await System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultUpdatePasswordAsync(Util.GetLogin().Id,
                        oldPassword_entry.Text,
                        newPassword_entry.Text);
                }
                catch (Exception)
                {
                    // After an exception result stays null, so every branch in the continuation is
                    // skipped and the loader is hidden here instead.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }). ContinueWith(_re =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Success requires the exact message "Success"; any other non-empty message is
                    // shown to the user as the error text.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.Equals("Success"))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Info", "Success", "Ok");
                        await Navigation.PopAsync();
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
