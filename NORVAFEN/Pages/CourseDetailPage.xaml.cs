/*
 * Tapping a video tile fetches the current user's profile on a background task, then checks on the
 * main thread whether the profile is complete. A complete profile passes the tapped video to the
 * view model's VideoTappedCommand and marks the profile completed. An incomplete one opens a
 * UserDetailPopup, whose OnSuccess callback later runs the same command. The tapped video is kept
 * in a field between the tap and that callback.
 */
using IO.Swagger.Api;
using IO.Swagger.Model;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using NORVAFEN.Helpers;
using NORVAFEN.PopupPages;
using NORVAFEN.Utils;
using NORVAFEN.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseDetailPage : ContentPage
    {
        /// <summary>
        /// Set on every tap and read only after the profile check or popup success, so a later tap
        /// replaces the video that will be played.
        /// </summary>
        EnVideoUrl Video;
        public CourseDetailPage()
        {
            InitializeComponent();
        }
        void VideoTapped(object sender, EventArgs e)
        {
            var tap = sender as Grid;

            // The tile's binding context carries the video item; the sender is expected to be the
            // tapped Grid.
            Video = tap.BindingContext as EnVideoUrl;

            GetUserProfile();
        }

        async void GetUserProfile()
        {
            ResultEnUser result = null;

            // The result is captured by the closure, and ContinueWith runs even when the call
            // threw, leaving result null.
            await Task.Run(async () =>
            {
                try
                {
                    DefaultApi apiInstance = new DefaultApi();
                    result = await apiInstance.DefaultGetProfileAsync(Util.User.Id);
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(() => DisplayAlert("Exception", $"Some Error occured", "Ok"));
                }
            }).ContinueWith((_re) =>
            {
                // The continuation runs off the UI thread, so loader, alerts and navigation are
                // marshalled back here.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoaderHelper.HideLoader();
                    if (result != null && result.Data != null)
                    {
                        var user = result.Data.First();
                        // Complete means names, parent number, registration, birth date, share
                        // flag and online-or-physical are set, and every survey course has some
                        // attempt month paired with its flag; a course with only AttemptMonth2 and
                        // IsAttemptMonth2 set still passes.
                        var courseVM = BindingContext as CourseVM;
                        //validate user profile
                        if (!string.IsNullOrEmpty(user.FirstName) &&
                        !string.IsNullOrEmpty(user.LastName) &&
                        !string.IsNullOrEmpty(user.FatherName) &&
                        !string.IsNullOrEmpty(user.ParentNo) &&
                        !string.IsNullOrEmpty(user.ExternalRegno) &&
                        user.Dob.HasValue &&
                        user.IsShare != null &&
                        (user.IsOnline != null || user.IsPhysical != null) &&
                        (user.SurveyCourses == null || (user.SurveyCourses != null && user.SurveyCourses.All(x =>
                         (!string.IsNullOrEmpty(x.AttemptMonth1) && x.IsAttemptMonth1 != null) || (!string.IsNullOrEmpty(x.AttemptMonth2) && x.IsAttemptMonth2 != null) || (!string.IsNullOrEmpty(x.AttemptMonth3) && x.IsAttemptMonth3 != null) || (!string.IsNullOrEmpty(x.AttemptMonth4) && x.IsAttemptMonth4 != null)))
                         )
                        )
                        {
                            courseVM.VideoTappedCommand.Execute(Video);
                            Util.SetIsProfileCompleted(true);
                        }
                        else
                        {
                            // Stops repeated taps from stacking a second details popup.
                            if (UtilHelper.IsPopupExist(typeof(UserDetailPopup)))
                                return;
                            await PopupNavigation.Instance.PushAsync(new UserDetailPopup(user)
                            {
                                OnSuccess = OnSuccess
                            });
                        }
                    }
                    else if (result != null)
                    {
                        // Reached when the call returned without Data; a null result skips this
                        // because the catch already alerted.
                        if (result != null && !string.IsNullOrEmpty(result.Message))
                            await DisplayAlert("Error", result.Message, "Ok");
                        else
                            await DisplayAlert("Error", $"Some error occured", "Ok");
                    }
                });
            });
        }
        async void OnSuccess()
        {
            // Closes the details popup before replaying the command with the video stored at tap
            // time.
            await LoaderHelper.ClearPopupStack();
            var courseVM = BindingContext as CourseVM;
            courseVM.VideoTappedCommand.Execute(Video);
        }
        void InitWebView()
        {
        }

        async void PlayStop_Clicked(System.Object sender, System.EventArgs e)
        {
        }
    }
}
