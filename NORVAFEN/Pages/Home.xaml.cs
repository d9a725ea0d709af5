/*
 * A master-detail shell whose master list drives navigation. The constructor stores a new
 * MainPageVM statically, binds to the app-wide language view model and hooks the list's selection.
 * Each selection closes the drawer, checks microphone permission on Android, then pushes a page,
 * pops to root or logs out.
 */
using NORVAFEN.Enums;
using NORVAFEN.Models;
using NORVAFEN.Utils;
using NORVAFEN.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.Helpers;

namespace NORVAFEN.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Home : MasterDetailPage
	{
		public LanguageViewModel languageViewModel { get; set; }
		/// <summary>
		/// Static, so every Home shares it, and each new Home replaces it.
		/// </summary>
		public static MainPageVM MainPageVM { get; set; }
		/// <summary>
		/// Being static and named like Page.Navigation, it hides the inherited property here; it
		/// must hold a stack before an item is selected.
		/// </summary>
		public static INavigation Navigation { get; set; }
		public Home ()
		{
            MainPageVM = new MainPageVM();
			InitializeComponent ();

            languageViewModel = App.LanguageViewModel;
            BindingContext = languageViewModel;

			// MasterPage exists only after InitializeComponent above.
			MasterPage.ListView.ItemSelected += ListView_ItemSelected;

            AnalyticsHelper.Instance.LogOnPageAppearing("OnMainPage");
		}

		private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as HomeMenuItem;
			// Clearing the selection at the end raises this event again with null; returning here
			// stops that from navigating.
			if (item == null)
				return;


			IsPresented = false;

            if (Device.RuntimePlatform == "Android")
            {
                if (!Util.GetHasPermission(Permissions.Microphone))
                {
                    await DisplayAlert("WARNING!!!", "You must grant audio permission to continue", "Ok");
                    // Broadcasts the missing permission to MessagingCenter subscribers and leaves
                    // without navigating.
                    MessagingCenter.Send<string, Permissions>("PermissionRequired", "PermissionRequired", Permissions.Microphone);
                    return;
                }
            }

            // A nonzero Id with a TargetType navigates, Id 0 pops to root, and a nonzero Id
            // without a TargetType logs out.
            if(item.Id!=0 && item.TargetType!=null)
            {
                // Skips the push when the TargetType page is already on the stack. Each case also
                // checks its own page type, and PageType values without a case push nothing.
                if (!UtilHelper.isPageAlreadyExist(item.TargetType, Navigation))
                {
                    switch (item.PageType)
                    {
                        case PageType.AllCourses:
                            if (UtilHelper.isPageAlreadyExist(typeof(AllCourses), Navigation)) break;
                            await Navigation.PushAsync(new AllCourses());
                            break;
                        case PageType.Contact:
                            if (UtilHelper.isPageAlreadyExist(typeof(ContactPage), Navigation)) break;
                            await Navigation.PushAsync(new ContactPage());
                            break;
                        case PageType.Inbox:
                            if (UtilHelper.isPageAlreadyExist(typeof(InboxPage), Navigation)) break;
                            await Navigation.PushAsync(new InboxPage());
                            break;
                        case PageType.MyOrders:
                            if (UtilHelper.isPageAlreadyExist(typeof(MyOrders), Navigation)) break;
                            await Navigation.PushAsync(new MyOrders());
                            break;
                        case PageType.MyPurchase:
                            if (UtilHelper.isPageAlreadyExist(typeof(MyPurchasePage), Navigation)) break;
                            await Navigation.PushAsync(new MyPurchasePage());
                            break;
                        case PageType.Setting:
                            if (UtilHelper.isPageAlreadyExist(typeof(Settings), Navigation)) break;
                            await Navigation.PushAsync(new Settings());
                            break;
                        case PageType.SharedLecture:
                            if (UtilHelper.isPageAlreadyExist(typeof(SharedLecturesPage), Navigation)) break;
                            await Navigation.PushAsync(new SharedLecturesPage());
                            break;
                        case PageType.Complaints:
                            if (UtilHelper.isPageAlreadyExist(typeof(Complaints), Navigation)) break;
                            await Navigation.PushAsync(new Complaints());
                            break;
                        case PageType.Attendance:
                            if (UtilHelper.isPageAlreadyExist(typeof(MarkAttendancePage), Navigation)) break;
                            await Navigation.PushAsync(new MarkAttendancePage());
                            break;
                        case PageType.ComplaintPolicy:
                            if (UtilHelper.isPageAlreadyExist(typeof(WebViewPage), Navigation)) break;
                            await Navigation.PushAsync(new WebViewPage());
                            break;
                    }
                }
            }
            else if (item.Id == 0)
            {
                await Navigation.PopToRootAsync();
            }
            else
            {                
                // The token and session are cleared before MainPage is replaced, which drops this
                // Home and its whole navigation stack.
                APIHelper.RemoveToken();
                Util.Logout();               
                Application.Current.MainPage = new NavigationPage(new MainPage());
            }


            // Lets the same item be chosen again; the null event this raises returns at the check
            // above.
            MasterPage.ListView.SelectedItem = null;
		}

    }
}
