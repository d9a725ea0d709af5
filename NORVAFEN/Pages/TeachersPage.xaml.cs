/*
 * Fetches all teachers through the generated API client when the page is built and binds them to
 * listView. The constructor starts getTeachers without awaiting it, so the page shows while the
 * call runs. getTeachers shows the loader, fetches on a background task, then returns to the main
 * thread to bind the data or show an alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Helpers;
using Xamarin.Forms;

namespace NORVAFEN.Pages
{
    public partial class TeachersPage : ContentPage
    {
        ObservableCollection<EnTeacher> Teachers { get; set; }

        public TeachersPage()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before the data arrives.
            Task.Run(async () => await getTeachers());
        }

        private async Task getTeachers()
        {
            // This is shared with the continuation and stays null if the call throws.
            IO.Swagger.Model.ResultEnTeacher result = null;
            DefaultApi api = new DefaultApi();
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetAllTeachersAsync();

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
                // The continuation runs after the fetch ends, even on failure, so UI work is sent
                // to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Data takes priority over a message, and a null result matches no branch
                    // because the catch already showed the alert.
                    if (result != null && result.Data != null)
                    {
                        await LoaderHelper.HideLoader();
                        Teachers = new ObservableCollection<EnTeacher>(result.Data);
                        listView.ItemsSource = Teachers;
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
