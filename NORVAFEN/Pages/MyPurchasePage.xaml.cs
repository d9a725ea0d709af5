/*
 * Lists the signed-in user's enrolled courses and opens a course screen when one is tapped. The
 * constructor starts the fetch in the background. The fetch shows a loader, requests enrolments
 * for the login's Id, then switches to the main thread to bind the courses to listView or show an
 * error alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Newtonsoft.Json;
using NORVAFEN.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NORVAFEN.Helpers.LoaderHelper;
using static NORVAFEN.Utils.Util;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPurchasePage : ContentPage
    {
        private DefaultApi api;
        public ObservableCollection<EnCourse> Courses { get; set; }

        public MyPurchasePage()
        {
            InitializeComponent();
            api = new DefaultApi();
            // The constructor does not wait for this task, so the page appears before the list
            // fills in.
            Task.Run(async () => await getMyCourses());
        }

        private async void CourseSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            // Clearing the selection above lets the same row be tapped again, but it raises this
            // handler once more with a null item, which this check ignores.
            if (e.SelectedItem == null)
                return;

            EnCourse selectedItem = (e.SelectedItem) as EnCourse;
            // When a MainCourseTabPage is already on the stack, the app moves to it instead of
            // creating one, so the newly selected course is not passed.
            if (!UtilHelper.isPageAlreadyExist(typeof(MainCourseTabPage), Navigation))
            {
                await Navigation.PushAsync(
                    new MainCourseTabPage(selectedItem, true));
            }
            else
            {
                UtilHelper.MoveToPage(typeof(MainCourseTabPage), Navigation);
            }
        }

        private async Task getMyCourses()
        {
            // The background task sets this, and the continuation reads it after that task
            // completes.
            ResultEnCourse result = null;
            await ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetEnrollCoursesAsync(GetLogin().Id);
                }
                catch (Exception e)
                {
                    // After an exception, result stays null, so the continuation does nothing and
                    // this alert is the only feedback.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) =>
            {
                // The continuation may run off the main thread, so the UI updates are sent to it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A result with Data binds the list even if it also has a Message.
                    if (result != null && result.Data != null)
                    {
                        await HideLoader();
                        Courses = new ObservableCollection<EnCourse>(result.Data);
                        listView.ItemsSource = Courses;
                    }
                    else if (result != null && !string.IsNullOrEmpty((result.Message)))
                    {
                        await HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
    }
}
