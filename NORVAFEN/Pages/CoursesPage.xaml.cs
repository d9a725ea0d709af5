/*
 * Shows courses loaded from a generated API client, with a hard-coded sort-option panel, and sends
 * taps on to course detail, cart, enrollment, login and signup pages. The constructor fills the
 * sort options and starts loading in the background. getCourses shows a loader, calls the API with
 * the logged-in user's id, then on the main thread either binds the data to listView or shows an
 * alert. The course and cart handlers call UtilHelper.MoveToPage when
 * UtilHelper.isPageAlreadyExist reports that page type, and push a new page otherwise.
 */
using NORVAFEN.Controls;
using NORVAFEN.Enums;
using NORVAFEN.Helpers;
using NORVAFEN.Interfaces;
using NORVAFEN.LanguageResources;
using NORVAFEN.Models;
using NORVAFEN.NestedLayouts;
using NORVAFEN.Utils;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoursesPage : ContentPage
    {
        private ObservableCollection<CourseModel> sortList { get; set; }
        public ObservableCollection<EnCourse> Courses { get; set; }

        private IToolbarItemBadge toolbarItemBadge;
        private DefaultApi api;

        public CoursesPage(string title)
        {
            InitializeComponent();
            // For a logged-in user, every toolbar item declared for the page is removed.
            if (Util.IsLoggedIn)
            {
                ToolbarItems.Clear();
            }
            api = new DefaultApi();
            Title = title;

            // Names and counts are fixed here and are not computed from the loaded courses.
            sortList = new ObservableCollection<CourseModel>
            {
                new CourseModel{Name= "All Qualifications",IsChecked=true,Count=9},
                new CourseModel{Name= "ACCA",IsChecked=true,Count=4},
                new CourseModel{Name= "ICAEW",IsChecked=true,Count=5},
            };
            BindableLayout.SetItemsSource(SortListView, sortList);

            // The constructor doesn't wait for this, so the page appears first and the list fills
            // in when getCourses finishes.
            Task.Run(async () =>
            {
                await getCourses();
            });

        }

        /// <summary>
        /// Setting SelectedItem to null raises this event again with a null item, which the
        /// following check ignores, so the same row can be tapped again.
        /// </summary>
        private async void ItemTapped(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            if (e.SelectedItem == null)
                return;
            var course = (e.SelectedItem) as EnCourse;
            if (!UtilHelper.isPageAlreadyExist(typeof(CoursePage), Navigation))
            {
                // A null isEnrolled counts as not enrolled.
                await Navigation.PushAsync(new CoursePage(course, course.isEnrolled != null && (bool)course.isEnrolled));
            }
            else
            {
                UtilHelper.MoveToPage(typeof(CoursePage), Navigation);
            }
        }

        private async void CartClicked(object sender, EventArgs e)
        {
            if (!UtilHelper.isPageAlreadyExist(typeof(CartPage), Navigation))
            {
                await Navigation.PushAsync(new CartPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(CartPage), Navigation);
            }
        }

        private async void SortByClicked(object sender, EventArgs e)
        {
            // Only a tap on an option row (a Grid) flips that option's IsChecked and shows its
            // name. Any other sender just shows or hides the option panel.
            if (sender.GetType() == typeof(Grid))
            {
                var sortOption = (sender as Grid).BindingContext as CourseModel;
                sortOption.IsChecked = !sortOption.IsChecked;
                SortByTxt.Text = sortOption?.Name;
            }
            SortByList.IsVisible = !SortByList.IsVisible;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async Task getCourses()
        {
            ResultEnCourse result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    // With no login, the id sent is 0.
                    result = await api.DefaultGetCoursesAsync(Util.GetLogin()?.Id ?? 0);
                }
                catch (Exception ex)
                {
                    // After an exception, result stays null, so the continuation below shows
                    // nothing and this alert is the only feedback.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }


            }).ContinueWith((_re) =>
            {
                // This runs whether or not the call failed. UI updates are posted to the main
                // thread because this code runs on a pool thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Data wins over a message. A non-null result with neither gets the generic
                    // alert, and a null result matches no branch.
                    if (result != null && result.Data != null)
                    {
                        await LoaderHelper.HideLoader();
                        Courses = new ObservableCollection<EnCourse>(result.Data);
                        listView.ItemsSource = Courses;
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


        private void LoginClicked(object sender, EventArgs e)
        {
            Util.SetLastActivity(ActivityType.Courses);
            // Records Courses as the last activity, then replaces the root page, which drops the
            // current navigation stack.
            Application.Current.MainPage = new NavigationPage(new MainPage());

        }

        private void SignupClicked(object sender, EventArgs e)
        {
            Util.SetLastActivity(ActivityType.Courses);
            Application.Current.MainPage = new NavigationPage(new SignUpPage());
        }

        private async void EnrollNowTapped(object sender, EventArgs e)
        {
            var course = (sender as Frame).BindingContext as EnCourse;
            // If a modal page is already open, the tap does nothing, so repeated taps can't stack
            // several enrollment pages.
            if (Navigation.ModalStack.Count == 0)
            {
                await Navigation.PushModalAsync(new EnrollPage(course));
            }
        }


    }
}
