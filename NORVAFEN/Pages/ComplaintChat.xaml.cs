/*
 * Shows the chat of one complaint, with the page as its own binding context. Every appearance
 * fetches the messages for Complaint.Id on a worker thread behind the shared loader. On the main
 * thread it then hides the loader and either replaces DataList or shows an error alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DataContract]
    public partial class ComplaintChat : ContentPage
    {
        [DataMember(Name = "Complaint", EmitDefaultValue = false)]
        public EnComplaint Complaint { get; set; }
        List<EnComplaintChat> _dataList;
        /// <summary>
        /// Raises PropertyChanged so bound views reload when the list is replaced. Edits inside the
        /// list raise nothing.
        /// </summary>
        [DataMember(Name = "DataList", EmitDefaultValue = false)]
        public List<EnComplaintChat> DataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                OnPropertyChanged(nameof(DataList));
            }
        }
        public ComplaintChat(EnComplaint complaint)
        {
            InitializeComponent();
            Complaint = complaint;
            BindingContext = this;
        }

        async void GetComplaintChat()
        {
            ResultEnComplaintChat result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    DefaultApi apiInstance = new DefaultApi();
                    // Any exception, including one from a null Complaint, is swallowed and leaves
                    // result null, which ends in the generic alert.
                    result = await apiInstance.DefaultGetComplaintChatAsync(Complaint.Id);
                }
                catch (Exception)
                {
                }
            }).ContinueWith(_re =>
            {
                // The continuation may run off the UI thread, so the UI work is sent back to it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoaderHelper.HideLoader();
                    // Data wins even when a message is also set.
                    if (result != null && result.Data != null)
                        DataList = result.Data.ToList();
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                        await DisplayAlert("Error", result.Message, "Ok");
                    else
                        await DisplayAlert("Error", "Some error occured", "Ok");
                });
            });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GetComplaintChat();
        }
    }
}
