/*
 * Code-behind for a home screen that opens other pages when menu items are tapped, runs a
 * collapsible search bar, and resumes a stored pending activity each time the page appears. The
 * constructor takes its view model from Home and hands this page's Navigation to Home, so both
 * work on the same state and navigation stack. Most tap handlers first apply an Android
 * microphone-permission gate; every tap handler then either pushes a new page or, if
 * UtilHelper.isPageAlreadyExist reports one of that type, calls UtilHelper.MoveToPage so no second
 * copy is pushed. OnAppearing calls CheckLastActivity, which goes through the same gate, then
 * passes any stored activity to PushPage and clears it.
 */
using Rg.Plugins.Popup.Services;
using NORVAFEN.Helpers;
using NORVAFEN.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.Enums;
using Util = NORVAFEN.Utils.Util;
using NORVAFEN.Utils;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeDetail : ContentPage
    {
        /// <summary>
        /// Not created here: the constructor assigns Home.MainPageVM, so this page and Home share
        /// one view model instance.
        /// </summary>
        public MainPageVM ViewModel { get; set; }
        /// <summary>
        /// Static, so one cart view model is shared by every HomeDetail instance; only the first
        /// constructor call finds it null and creates it.
        /// </summary>
        public static CartViewModel cartViewModel;
        /// <summary>
        /// Holds the most recently constructed instance; each new HomeDetail overwrites it.
        /// </summary>
        public static HomeDetail Page { get; set; }
        public HomeDetail()
        {
            InitializeComponent();
            Page = this;
            // Lets code in Home push and pop on this page's navigation stack. ViewModel is read
            // from Home on the next line.
            Home.Navigation=base.Navigation;
            ViewModel = Home.MainPageVM;
            // Set after ViewModel is assigned, so XAML bindings resolve against the shared view
            // model and not null.
            BindingContext = ViewModel;
            if (cartViewModel == null)
            {
                cartViewModel = new CartViewModel();
            }
        }

        private async void LanguageSeletionClicked(object sender, EventArgs e)
        {
            // Opens the language selector on the popup plugin's own stack, not on Navigation, so
            // no duplicate check is made here.
            await PopupNavigation.Instance.PushAsync(new PopupPages.LanguageSelector());
        }
        private async void CoursesTapped(object sender, EventArgs e)
        {
            // Gate shared by most handlers: on Android without microphone permission it shows an
            // alert, broadcasts a request for that permission and returns without navigating.
            // Other platforms skip the check entirely. Each later tap repeats the check.
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                // MessagingCenter.Send with a string sender, message "PermissionRequired" and a
                // Permissions argument; a subscriber must register with those same sender and
                // argument types to receive it.
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            // Avoids stacking a second AllCourses page; if one already exists, MoveToPage is used
            // instead of pushing.
            if (!UtilHelper.isPageAlreadyExist(typeof(AllCourses), Navigation))
            {
                await Navigation.PushAsync(new AllCourses());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(AllCourses), Navigation);
            }
        }
        /// <summary>
        /// Same gate and push-or-move pattern as CoursesTapped, for MyPurchasePage.
        /// </summary>
        private async void MyCoursesTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(MyPurchasePage), Navigation))
            {
                await Navigation.PushAsync(new MyPurchasePage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(MyPurchasePage), Navigation);
            }
        }
        /// <summary>
        /// Same pattern for BundlesPage; the handlers down to ChatTapped differ only in the page
        /// type.
        /// </summary>
        private async void BundlesTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(BundlesPage), Navigation))
            {
                await Navigation.PushAsync(new BundlesPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(BundlesPage), Navigation);
            }
        }
        private async void TeachersTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(TeachersPage), Navigation))
            {
                await Navigation.PushAsync(new TeachersPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(TeachersPage), Navigation);
            }
        }

        private async void FAQsTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(FAQsPage), Navigation))
            {
                await Navigation.PushAsync(new FAQsPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(FAQsPage), Navigation);
            }
        }
        private async void ContactUsTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(ContactPage), Navigation))
            {
                await Navigation.PushAsync(new ContactPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(ContactPage), Navigation);
            }
        }
        private async void WhyUsTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(WhyUsPage), Navigation))
            {
                await Navigation.PushAsync(new WhyUsPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(WhyUsPage), Navigation);
            }
        }

        private async void TestimonialTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(TestimonialsPage), Navigation))
            {
                await Navigation.PushAsync(new TestimonialsPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(TestimonialsPage), Navigation);
            }
        }
        private async void AboutUsTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(AboutUsPage), Navigation))
            {
                await Navigation.PushAsync(new AboutUsPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(AboutUsPage), Navigation);
            }
        }
        private async void ChatTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(InboxPage), Navigation))
            {
                await Navigation.PushAsync(new InboxPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(InboxPage), Navigation);
            }
        }

        /// <summary>
        /// Unlike most handlers, this one has no microphone check, so it navigates on every
        /// platform regardless of permission.
        /// </summary>
        private async void AddStudentTapped(object sender, EventArgs e)
        {
            if (!UtilHelper.isPageAlreadyExist(typeof(AddStudentPage), Navigation))
            {
                await Navigation.PushAsync(new AddStudentPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(AddStudentPage), Navigation);
            }
        }

        private async void MarkAttendanceTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(MarkAttendancePage), Navigation))
            {
                await Navigation.PushAsync(new MarkAttendancePage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(MarkAttendancePage), Navigation);
            }
        }

        /// <summary>
        /// No permission gate here either; only the duplicate-page check applies.
        /// </summary>
        private async void SharedLectureTapped(object sender, EventArgs e)
        {
            if (!UtilHelper.isPageAlreadyExist(typeof(SharedLecturesPage), Navigation))
            {
                await Navigation.PushAsync(new SharedLecturesPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(SharedLecturesPage), Navigation);
            }
        }

        /// <summary>
        /// No permission gate; opens or moves to the Complaints page.
        /// </summary>
        private async void ComplaintsTapped(object sender, EventArgs e)
        {
            if (!UtilHelper.isPageAlreadyExist(typeof(Complaints), Navigation))
            {
                await Navigation.PushAsync(new Complaints());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(Complaints), Navigation);
            }
        }

        /// <summary>
        /// WebViewPage is built with no arguments, so what it shows is decided by that page itself.
        /// </summary>
        private async void ComplaintPolicyTapped(object sender, EventArgs e)
        {
            if (!UtilHelper.isPageAlreadyExist(typeof(WebViewPage), Navigation))
            {
                await Navigation.PushAsync(new WebViewPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(WebViewPage), Navigation);
            }
        }
        /// <summary>
        /// Gated like the other course and student management handlers before opening
        /// AssignCoursePage.
        /// </summary>
        private async void AssignCoursesTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(AssignCoursePage), Navigation))
            {
                await Navigation.PushAsync(new AssignCoursePage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(AssignCoursePage), Navigation);
            }
        }

        /// <summary>
        /// Gated before opening EnrollStudentPage, following the same push-or-move pattern.
        /// </summary>
        private async void EnrollStudentTapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            if (!UtilHelper.isPageAlreadyExist(typeof(EnrollStudentPage), Navigation))
            {
                await Navigation.PushAsync(new EnrollStudentPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(EnrollStudentPage), Navigation);
            }
        }
        /// <summary>
        /// Toggles the placeholder and the clear icon's colour from the new text. Typing "a" gives
        /// NewTextValue "a", which hides the placeholder and turns Cross Gray; deleting back to ""
        /// shows the placeholder again and turns Cross LightGray.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                SearchPHolder.IsVisible = false;
                Cross.TextColor = Color.Gray;
            }
            else
            {
                SearchPHolder.IsVisible = true;
                Cross.TextColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Switches from the search icon to the entry and gives it focus. Showing the placeholder
        /// fits here because CrossTapped only collapses the bar once the text is empty.
        /// </summary>
        private void SearchTapped(object sender, EventArgs e)
        {
            Search.IsVisible = false;
            SearchPHolder.IsVisible = true;
            Cross.IsVisible = true;
            searchEntry.IsVisible = true;
            searchEntry.Focus();
        }
        /// <summary>
        /// Works in two steps. With text present, the first tap only clears it, which raises
        /// TextChanged and restores the placeholder. A tap on an already empty entry collapses the
        /// bar back to the search icon.
        /// </summary>
        private void CrossTapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(searchEntry.Text))
            {
                searchEntry.Text = string.Empty;
            }
            else
            {
                SearchPHolder.IsVisible = false;
                Cross.IsVisible = false;
                searchEntry.IsVisible = false;
                Search.IsVisible = true;
            }

        }

        /// <summary>
        /// async void and called from OnAppearing without await, so exceptions are not observed by
        /// the caller. When the gate fails, ClearLastActivity is not reached, so the stored
        /// activity survives. The alert then reappears on each appearance until permission is
        /// granted.
        /// </summary>
        private async void CheckLastActivity()
        {
            if (Device.RuntimePlatform == "Android" && !Util.GetHasPermission(Permissions.Microphone))
            {
                await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                return;
            }
            // Returns a nullable ActivityType; null means nothing is pending.
            var action = Util.GetLastActivity();
            if (action != null)
            {
                // PushPage is async void and not awaited, so ClearLastActivity runs once PushPage
                // reaches its first await, before the modal finishes opening. The activity is
                // cleared even when PushPage pushes nothing.
                PushPage(action.Value);
                Util.ClearLastActivity();
            }
        }

        private async void PushPage(ActivityType activityType)
        {
            // Only Enrollment is handled; any other value falls through with no navigation, yet
            // the caller still clears it.
            switch (activityType)
            {
                case ActivityType.Enrollment:
                    // Pushes only when no modal is already showing. If one is, nothing opens, and
                    // because the caller clears the activity anyway, that pending enrollment is
                    // dropped.
                    if (Navigation.ModalStack.Count == 0)
                    {
                        // The category comes from static state in UtilHelper, not from the stored
                        // activity, so it must be set before this page appears.
                        await Navigation.PushModalAsync(new EnrollPage(UtilHelper.EnrollCategory));
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs on every appearance, including returns from pages pushed by the handlers above, so
        /// a stored activity is picked up at whichever appearance comes next.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Fire-and-forget: OnAppearing returns before the permission alert or any modal push
            // completes.
            CheckLastActivity();
        }
    }
}
