/*
 * Lists the current course's online classes and opens a class's meeting link when its button is
 * tapped. The constructor starts a background fetch for MainCourseTabPage.Course.Id without
 * awaiting it. On the main thread, the results are filtered and assigned to OnlineClasses, whose
 * change notification refreshes the bindings, and the shared loader is hidden once data or a
 * server error arrives.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [DataContract]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlineClassesPage : ContentPage
    {
        ObservableCollection<EnOnlineClass> _onlineClasses;

        public OnlineClassesPage()
        {
            InitializeComponent();
            // Not awaited, so the page binds to itself while OnlineClasses is still null; the
            // later assignment raises a change that fills the list.
            getOnlineClasses();
            BindingContext = this;
        }


        [DataMember(Name = "OnlineClasses", EmitDefaultValue = false)]
        public ObservableCollection<EnOnlineClass> OnlineClasses
        {
            get { return _onlineClasses; }
            set
            {
                _onlineClasses = value;
                // Without this notification, the bound list would keep showing the old (null)
                // collection after the load replaces it.
                OnPropertyChanged("OnlineClasses");
            }
        }

        private async void ZoomLinkTapped(object sender, EventArgs e)
        {
            // Each row's button inherits that row's class item as its BindingContext.
            var item = (sender as Button).BindingContext as EnOnlineClass;
            try
            {
                // A link that is not a valid URI throws UriFormatException here, which the first
                // catch reports.
                if (await Xamarin.Essentials.Launcher.CanOpenAsync(item.Link))
                    await Launcher.OpenAsync(item.Link).ConfigureAwait(false);
                else
                {
                    await DisplayAlert("Error", "Zoom isn't installed, Please install zoom", "Ok");
                }
            }catch(UriFormatException exc)
            {
                await DisplayAlert("Error", "Invalid meeting link", "Ok");
            }
            catch(Exception exc)
            {
                await DisplayAlert("Error", "Error while opening link", "Ok");
            }
        }
        [SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "used only for shared class")]
        async Task getOnlineClasses()
        {
            ResultEnOnlineClass result = null;

            // ContinueWith runs even after a caught failure; result then stays null, so the
            // continuation shows nothing more.
            await Task.Run(async () =>
            {
                try
                {
                    DefaultApi api = new DefaultApi();
                    result = await api.DefaultGetOnlineClassesAsync(MainCourseTabPage.Course.Id);
                }
                catch (Exception e)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) => Device.BeginInvokeOnMainThread(async () =>
            {
                if (result != null && result.Data != null)
                {
                    // Only classes with at least one date are kept; for example, of three classes
                    // where one has null Dates and one has an empty list, one is shown.
                    OnlineClasses = new ObservableCollection<EnOnlineClass>(result.Data.Where(x => x.Dates != null && x.Dates.Count > 0));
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
            }));
        }
    }
}
