/*
 * Loads course categories from the generated API client into a Xamarin.Forms page that binds to
 * itself, showing a loader while the request runs. Commands handle taps: enroll opens a modal
 * page, the learn-more command pushes an intro-videos page, and sign-up or login replace the app's
 * main page after recording the last activity. Categories without subcategories are dropped, and
 * each remaining subcategory gets a photo key from its parent's name before the list is published
 * through DataList.
 */
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using NORVAFEN.Enums;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace NORVAFEN.Pages
{
    [DataContract]
	public partial class AllCourses : ContentPage
	{
        List<EnAllCourse> _dataList;
        [DataMember(Name = "DataList", EmitDefaultValue = false)]
        public List<EnAllCourse> DataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                // Raising the notification lets bindings refresh when getAllCourses replaces the
                // whole list.
                OnPropertyChanged("DataList");
            }
        }
        [DataMember(Name = "EnrollCommand", EmitDefaultValue = false)]
        public ICommand EnrollCommand { get; set; }

        [DataMember(Name = "LMCommand", EmitDefaultValue = false)]
        public ICommand LMCommand { get; set; }
        [DataMember(Name = "SignupTappedCommand", EmitDefaultValue = false)]
        public ICommand SignupTappedCommand { get; set; }
        [DataMember(Name = "LoginTappedCommand", EmitDefaultValue = false)]
        public ICommand LoginTappedCommand { get; set; }
		public AllCourses ()
		{
            InitializeComponent ();
            // When the user is logged in, every toolbar item is removed.
            if (Util.IsLoggedIn) ToolbarItems.Clear();

            EnrollCommand = new Command((a) => { 

                var catItem = a as EnCategory;
                // Pushes only when no modal is open, so repeated taps cannot stack several enroll
                // pages.
                if (Navigation.ModalStack.Count == 0)
                {
                    Navigation.PushModalAsync(new EnrollPage(catItem));
                }
            });

            LMCommand = new Command((a) => {
                var category = a as EnCategory;
                // Skips the push when an IntroductryVideos page is already in the navigation.
                if (UtilHelper.isPageAlreadyExist(typeof(IntroductryVideos),Navigation) == false)
                {
                    Navigation.PushAsync(new IntroductryVideos(category));
                }
            });

            SignupTappedCommand = new Command(() => {
                // The last activity is stored before the main page is replaced.
                Util.SetLastActivity(ActivityType.AllCourses);
                Application.Current.MainPage = (new NavigationPage(new Pages.SignUpPage()));
            });

            LoginTappedCommand = new Command(() => {
                Util.SetLastActivity(ActivityType.AllCourses);
                Application.Current.MainPage = new NavigationPage(new MainPage());
            });

            // The command properties raise no change notification, so they are assigned before the
            // binding context is set.
            BindingContext = this;
            getAllCourses();
        }
        private async void getAllCourses()
        {
            ResultEnAllCourse result = null;
            await LoaderHelper.ShowLoader();

            await Task.Run(async () =>
            {
                try
                {
                    // A user who is not logged in is sent an id of 0.
                    result = await new DefaultApi().DefaultGetAllCoursesAsync((Util.IsLoggedIn) ? Util.User.Id : 0);
                }
                catch (Exception ex)
                {
                    // The catch hides the loader itself, because result stays null and the
                    // continuation then runs none of its branches.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }

            }).ContinueWith((_) =>
            {
                // The continuation runs after the background task finishes, and its UI work is
                // marshalled back to the main thread.
                Device.BeginInvokeOnMainThread(async () => {

                  if (result!=null && result.Data!=null)
                    {
                        await LoaderHelper.HideLoader();
                        // For example, categories with 3, 0 and null subcategories leave only the
                        // first one.
                        result.Data = result.Data.Where(x => x.SubCategories != null && x.SubCategories?.Count > 0).ToList();
                        result.Data.ForEach((x) => {
                            // Any name other than "ACCA" gets "ICAE".
                            var imgUrl = (x.Name == "ACCA") ? "ACCA" : "ICAE";
                            x.SubCategories.ForEach(y =>
                            {
                                y.Photo = imgUrl;
                            });
                        });
                       
                        DataList = result.Data;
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
