/*
 * Shows a popup where the user fills in profile details, checks them and sends them to the server.
 * The constructor blanks the name, parent, registration and birth fields on the given user and
 * makes the page its own binding source. OnContinue validates the fields and then hands off to
 * UpdateUserProfile. UpdateUserProfile posts the user from a background task, then returns to the
 * main thread to show the outcome. On a "Success" reply it updates the stored login, the
 * profile-completed flag and the main view model, then calls OnSuccess.
 */
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Rg.Plugins.Popup.Pages;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using NORVAFEN.ViewModels;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{
    [DataContract]
    public partial class UserDetailPopup : PopupPage
    {
        [DataMember(Name = "User", EmitDefaultValue = false)]
        public EnUser User { get; set; }
        [DataMember(Name = "ContinueCommand", EmitDefaultValue = false)]
        public ICommand ContinueCommand { get; set; }
        public Action OnSuccess { get; set; }

        public UserDetailPopup(EnUser user)
        {
            InitializeComponent();
            user.FirstName = null;
            user.LastName = null;
            user.FatherName = null;
            user.ParentNo = null;
            // Dob starts at the current time, so it always has a value and its check in OnContinue
            // passes even if the user never changes it.
            user.Dob = DateTime.Now;
            user.ExternalRegno = null;
            User = user;
            ContinueCommand = new Command(OnContinue);
            this.BindingContext = this;
        }

        private async void OnContinue(object obj)
        {
            // Either IsOnline or IsPhysical is enough. A null SurveyCourses list skips the course
            // check entirely.
            if (!string.IsNullOrEmpty(User.FirstName) && !string.IsNullOrEmpty(User.LastName)
                && !string.IsNullOrEmpty(User.FatherName) && !string.IsNullOrEmpty(User.ParentNo) && !string.IsNullOrEmpty(User.ExternalRegno) && User.Dob.HasValue
                && User.IsShare.HasValue && (User.IsOnline.HasValue || User.IsPhysical.HasValue)
                && (User.SurveyCourses == null || User.SurveyCourses.All(x =>
                {
                    // A course passes when at least one of its four month pairs has both non-empty
                    // month text and a set flag. For example, only AttemptMonth3 filled with
                    // IsAttemptMonth3 set passes, while a course with no complete pair fails.
                    if (string.IsNullOrEmpty(x.AttemptMonth1) || !x.IsAttemptMonth1.HasValue)
                    {
                        if (string.IsNullOrEmpty(x.AttemptMonth2) || !x.IsAttemptMonth2.HasValue)
                        {
                            if (string.IsNullOrEmpty(x.AttemptMonth3) || !x.IsAttemptMonth3.HasValue)
                            {
                                return !(string.IsNullOrEmpty(x.AttemptMonth4) || !x.IsAttemptMonth4.HasValue);
                            }
                        }
                    }
                    return true;
                })))
            {
                long regNo = 0;
                // Only whether the parse succeeds matters. The string itself is what gets sent.
                if (!long.TryParse(User.ExternalRegno, out regNo))
                {
                    await DisplayAlert("Error", "Invalid Registration number", "Ok");
                }
                else
                {
                    UpdateUserProfile();
                }
            }
            else
            {
                await DisplayAlert("Error", "All fields are required", "Ok");
            }
        }

        private void UpdateUserProfile()
        {
            Result result = null;
            LoaderHelper.ShowLoader();
            this.User.Image = null;
            Task.Run(async () =>
            {
                try
                {
                    // Any exception is swallowed and leaves result null, which ends in the generic
                    // error alert below.
                    DefaultApi apiInstance = new DefaultApi(null);
                    result = await apiInstance.DefaultUpdateUserProfileAsync(this.User);
                }
                catch (Exception)
                {
                }
            }).ContinueWith((_re) =>
            {
                // The continuation runs off the UI thread, so the loader and alerts are moved back
                // to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoaderHelper.HideLoader();
                    // Only the exact message "Success" counts. Any other non-empty message is
                    // shown to the user as the error text.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.Equals("Success"))
                    {
                        EnLogin login = Util.GetLogin();
                        // The name is joined with one space, so "Ana" and "Lee" become "Ana Lee".
                        string name = this.User.FirstName + " " + this.User.LastName;
                        login.Name = name;
                        Util.SetLogin(login);
                        Util.SetIsProfileCompleted(true);
                        MainPageVM.Instance.User.Name = name;
                        // OnSuccess must be assigned by the caller before this point.
                        OnSuccess.Invoke();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
    }
}
