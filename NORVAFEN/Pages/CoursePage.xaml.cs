/*
 * Shows one course's detail page, loads its lessons when the student is enrolled, and decides what
 * tapping a lesson or the add-to-cart area does. The constructors take the course either from
 * arguments or from MainCourseTabPage's static Course and IsEnrolled, then bind the page to itself
 * so the XAML reads Course, Lessons and IsFullScreen. Tapping a lesson leads to an alert, the
 * EnterKeyPopup or CourseTabPage, and the add-to-cart tap opens EnrollPage modally. Server calls
 * run on a background task, and their results are applied on the main thread, where the loader is
 * hidden and errors are shown.
 */
using Rg.Plugins.Popup.Services;
using NORVAFEN.Controls;
using NORVAFEN.Helpers;
using NORVAFEN.PopupPages;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NORVAFEN.Pages
{
    /// <summary>
    /// Course page.
    /// </summary>
    [DataContract]
    public partial class CoursePage : ContentPage
    {
        /// <summary>
        /// Created in each constructor and shared by getLessons and EnrollInCourse.
        /// </summary>
        IO.Swagger.Api.DefaultApi api;
        bool isFullScreen;
        List<IO.Swagger.Model.EnLesson> _lessons;

        /// <summary>
        /// Gets or sets the course.
        /// </summary>
        /// <value>The course.</value>
        [DataMember(Name = "Course", EmitDefaultValue = false)]
        public IO.Swagger.Model.EnCourse Course { get; set; }

        /// <summary>
        /// Gets the navigation.
        /// </summary>
        /// <value>The navigation.</value>
        public INavigation Navigation => Application.Current.MainPage.Navigation;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is full screen.
        /// </summary>
        /// <value><c>true</c> if this instance is full screen; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsFullScreen", EmitDefaultValue = false)]
        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set
            {
                isFullScreen = value;
                // There is no equality check, so every assignment raises a change, even when the
                // value is the same.
                OnPropertyChanged(nameof(IsFullScreen));
            }
        }
        /// <summary>
        /// Gets or sets the lessons.
        /// </summary>
        /// <value>The lessons.</value>
        [DataMember(Name = "Lessons", EmitDefaultValue = false)]
        public List<IO.Swagger.Model.EnLesson> Lessons
        {
            get { return _lessons; }
            set
            {
                _lessons = value;
                // Only assigning a new list notifies the binding, so changes made inside the
                // current list are not pushed to the view.
                OnPropertyChanged(nameof(Lessons));
            }
        }

        /// <summary>
        /// Initializes the <see cref="T:NORVAFEN.Pages.CoursePage"/> class.
        /// </summary>
        /// <param name="course">Passed course.</param>
        /// <param name="isEnrolled">Whether student is enrolled in the course.</param>
        public CoursePage(IO.Swagger.Model.EnCourse course, bool isEnrolled)
        {
            // This must run first, because PriceView and CTLbl are created from the XAML here.
            InitializeComponent();
            api = new IO.Swagger.Api.DefaultApi();
            Course = course;
            if (isEnrolled)
            {
                // This is not awaited, so the constructor goes on and the lessons reach the view
                // later through the Lessons setter.
                getLessons(Course.Id);
                // Enrolled students do not see the price, and students who are not enrolled do not
                // see CTLbl.
                PriceView.IsVisible = false;
            }
            else
            {
                CTLbl.IsVisible = false;
            }
            // It is set last, but later changes still reach the view because the properties raise
            // change notifications.
            BindingContext = this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:NORVAFEN.Pages.CoursePage"/> class.
        /// </summary>
        public CoursePage()
        {
            InitializeComponent();
            api = new IO.Swagger.Api.DefaultApi();
            // The static Course and IsEnrolled on MainCourseTabPage must be set before this
            // constructor runs, or Course.Id will be read from whatever they hold.
            Course = MainCourseTabPage.Course;
            if (MainCourseTabPage.IsEnrolled)
            {
                getLessons(Course.Id);
                PriceView.IsVisible = false;
            }
            else
            {
                CTLbl.IsVisible = false;
            }
            BindingContext = this;
        }

        // Courses the tapped.
        async void CourseTapped(object sender, EventArgs e)
        {
            // Each lesson row is expected to be a Grid whose BindingContext is its EnLesson.
            var tappedGrid = sender as Grid;
            IO.Swagger.Model.EnLesson lesson = tappedGrid.BindingContext as IO.Swagger.Model.EnLesson;
            // A null isEnrolled counts as not enrolled, so only an explicit true gets past this
            // check.
            if (Course.isEnrolled == null || (Course.isEnrolled != null && (bool)!Course.isEnrolled))
            {
                await DisplayAlert("Info", "You must enroll in course to see detail", "Ok");
            }
            else
            {
                // Expiry is checked only after enrollment is confirmed.
                if (Course.isExpired != null && (bool)Course.isExpired)
                {
                    await DisplayAlert("Info", "Your enrolment has been expired! Please contact admin", "Ok");
                }
                else
                {
                    var key = NORVAFEN.Utils.Util.User.Key;
                    // Without a stored key, the user is asked for one, and the popup is given the
                    // lesson and the course title.
                    if (string.IsNullOrEmpty(key))
                    {
                        // The check stops repeated taps from stacking a second EnterKeyPopup.
                        var isPopupExist = UtilHelper.IsPopupExist(typeof(EnterKeyPopup));
                        if (!isPopupExist)
                        {
                            await PopupNavigation.Instance.PushAsync(new EnterKeyPopup() { Lesson = lesson, CourseTitle = Course.Title }, true);
                        }
                    }
                    else
                    {
                        // If a CourseTabPage is already on the stack, the app moves back to it and
                        // does not pass the tapped lesson to it.
                        var isCourseAlreadyAdded = UtilHelper.isPageAlreadyExist(typeof(CourseTabPage), Navigation);
                        if (!isCourseAlreadyAdded)
                        {
                            await Navigation.PushAsync(new CourseTabPage(Course.Title, lesson));
                        }
                        else
                        {
                            UtilHelper.MoveToPage(typeof(CourseTabPage), Navigation);
                        }
                    }
                }
            }
        }

        // Adds to cart tapped.
        async void AddToCartTapped(object sender, EventArgs e)
        {
            // Because && binds tighter than ||, either a pending request or an expiry returns
            // here; for example, a null isRequestedEnroll with isExpired true still returns.
            if (Course.isRequestedEnroll != null && (bool)Course.isRequestedEnroll ||
                Course.isExpired != null && (bool)Course.isExpired)
            {
                return;
            }
            // EnrollPage opens only when no modal is showing, so a double tap cannot open two.
            if (Navigation.ModalStack.Count == 0)
            {
                await Navigation.PushModalAsync(new EnrollPage(Course));
            }
        }

        // Marks the course as requested once AttachReceipt's receipt is accepted.
        public void RequestedEnrolled()
        {
            // After this is set, later calls to AddToCartTapped return early.
            Course.isRequestedEnroll = true;
            enrollTxt.Text = "Request Pending";
        }

        // Enrolls the in course.
        void EnrollInCourse()
        {
            // Both lambdas capture this variable, and the continuation reads it only after the
            // Task.Run body has finished.
            IO.Swagger.Model.Result result = null;
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoaderHelper.ShowLoader();
            });

            // The task is not awaited, so EnrollInCourse returns before the request completes.
            Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultEnrollInCourseAsync(Utils.Util.GetLogin().Id, Course.Id);
                }
                catch (Exception ex)
                {
                    // After an exception, result stays null, so the continuation takes neither
                    // branch and only this alert is shown.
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
                    // The message must exactly match "Success", an ordinal, case-sensitive
                    // comparison.
                    if (result != null && (!string.IsNullOrEmpty(result.Message)) && result.Message.Equals("Success"))
                    {
                        // A free course is enrolled at once and its add view is hidden, while a
                        // paid course becomes a pending request, as in RequestedEnrolled.
                        if (Course.IsFree != null && (bool)Course.IsFree)
                        {
                            AddView.IsVisible = false;
                            Course.isEnrolled = true;
                        }
                        else
                        {
                            Course.isRequestedEnroll = true;
                            enrollTxt.Text = "Request Pending";
                        }
                        await LoaderHelper.HideLoader();
                    }
                    else
                    {
                        // A server message is shown as it is, and a result with no message gets a
                        // generic alert.
                        if (result != null && !string.IsNullOrEmpty(result.Message))
                        {
                            await LoaderHelper.HideLoader();
                            await DisplayAlert("Error", result.Message, "Ok");
                        }
                        else if (result != null)
                        {
                            await LoaderHelper.HideLoader();
                            await DisplayAlert("Error", "Some error occured", "Ok");
                        }
                    }
                });
            });
        }

        // Gets the lessons.
        async Task getLessons(int? id)
        {
            IO.Swagger.Model.ResultEnLesson result = null;
            // The loader is shown before the background work starts and is hidden in the
            // continuation or the catch.
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    // The request sends the course id and the current user's id.
                    result = await api.DefaultGetLessonsAsync(id, NORVAFEN.Utils.Util.User.Id);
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
                    // A non-null Data list wins even when a Message is also present.
                    if (result != null && result.Data != null)
                    {
                        int count = 0;
                        // The lessons are numbered from 1 in the order the server returned them,
                        // so three lessons get 1, 2 and 3 through the captured pre-incremented
                        // counter.
                        result.Data.ForEach(x => x.Number = ++count);
                        // Assigning the list through the setter notifies the bound list view.
                        Lessons = result.Data;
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
    }
}
