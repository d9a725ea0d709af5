/*
 * Code-behind for the settings page, with three tap handlers. Logout clears the session through
 * Util and replaces the app's root page. The password and profile handlers push their page onto
 * this page's navigation stack, but only after a helper check on that page type returns false.
 */
using System;
using Xamarin.Forms;
using NORVAFEN.Utils;
using Xamarin.Forms.Xaml;
using NORVAFEN.Helpers;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
    {
        public Settings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles logout
        /// </summary>
        void LogoutTapped(object sender, EventArgs e)
        {
            Util.Logout();
            // Setting a new root NavigationPage replaces the current stack, so Back cannot return
            // to these settings.
            Application.Current.MainPage = new NavigationPage(new MainPage());
        }

        /// <summary>
        /// Handles reset password
        /// </summary>
        async void ResetPasswordTapped(object sender, EventArgs e)
        {
            // If the helper returns true for ChangePassword, the tap does nothing.
            if (!UtilHelper.isPageAlreadyExist(typeof(ChangePassword), Navigation))
            {
                await Navigation.PushAsync(new ChangePassword());
            }
        }

        /// <summary>
        /// Goes to edit profile page on tap
        /// </summary>
        async void EditProfileTapped(object sender, EventArgs e)
        {
            if (!UtilHelper.isPageAlreadyExist(typeof(EditProfilePage), Navigation))
            {
                await Navigation.PushAsync(new EditProfilePage());
            }
        }
    }
}
