/*
 * Shows the logged-in user's complaints in a bindable list and opens either a new-complaint page
 * or a chat page for a chosen complaint. The page is its own binding context, so the XAML reads
 * the commands and DataList from it. GetComplaints shows a loader and calls the API off the UI
 * thread. It then returns to the main thread to hide the loader and either fill the list or show
 * an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IO.Swagger.Model;
using NORVAFEN.Utils;
using NORVAFEN.Helpers;
using IO.Swagger.Api;
using System.Runtime.Serialization;

namespace NORVAFEN.Pages
{
    [DataContract]
    public partial class Complaints : ContentPage
    {
        [DataMember(Name = "AddComplaintCommand", EmitDefaultValue = false)]
        public ICommand AddComplaintCommand { get; set; }
        [DataMember(Name = "ViewComplaintCommand", EmitDefaultValue = false)]
        public ICommand ViewComplaintCommand { get; set; }
        List<EnComplaint> _dataList;
        [DataMember(Name = "DataList", EmitDefaultValue = false)]
        public List<EnComplaint> DataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                // Raising the change notification is what makes the bound list redraw when a new
                // list is assigned.
                OnPropertyChanged(nameof(DataList));
            }
        }
        public Complaints()
        {
            InitializeComponent();
            AddComplaintCommand = new Command(OnAddComplaint);
            ViewComplaintCommand = new Command<EnComplaint>(OnViewComplaint);
            // Without this, the XAML bindings to the commands and DataList would have no source.
            BindingContext = this;
        }

        async void OnViewComplaint(EnComplaint obj)
        {
            // Pushes only when no ComplaintChat page is already on the navigation stack, so
            // repeated taps don't stack duplicates.
            if (!UtilHelper.isPageAlreadyExist(typeof(ComplaintChat), Navigation))
                await Navigation.PushAsync(new ComplaintChat(obj));
        }
        void OnAddComplaint(object obj)
        {
            if (!UtilHelper.isPageAlreadyExist(typeof(AddComplaint), Navigation))
                Navigation.PushAsync(new AddComplaint());
        }
        async void GetComplaints()
        {
            ResultEnComplaint result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    DefaultApi apiInstance = new DefaultApi();
                    // With no login, id is null and complaints are requested for id 0.
                    var id = Util.GetLogin()?.Id;
                    result = await apiInstance.DefaultComplaintsAsync(id ?? 0);
                }
                catch (Exception)
                {
                    // Here result stays null, so the continuation only hides the loader again and
                    // adds no second alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_re =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoaderHelper.HideLoader();
                    if (result != null && result.Data != null)
                        DataList = result.Data.OrderByDescending(x => x.Id).ToList();
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                        await DisplayAlert("Error", result.Message, "Ok");
                    else if (result != null)
                        await DisplayAlert("Error", "Some error occured", "Ok");
                });
            });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the list is fetched again when returning from another
            // page.
            GetComplaints();
        }
    }
}
