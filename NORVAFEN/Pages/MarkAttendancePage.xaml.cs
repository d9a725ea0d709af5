/*
 * Scans a QR code and sends its text, with the signed-in user's id, to the attendance API, then
 * reports the outcome. ScannerEnabled is bound to the view through this page as BindingContext. A
 * scan result switches it off, MarkAttendance calls the API on a worker task, and a main-thread
 * continuation shows the result and switches scanning back on.
 */
using IO.Swagger.Api;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarkAttendancePage : ContentPage
    {
        private bool _scannerEnabled;
        [DataMember(Name = "Date", EmitDefaultValue = false)]
        public string Date { get { return DateTime.Now.ToString("dd-MMM-yyyy"); } }
        [DataMember(Name = "ScannerEnabled", EmitDefaultValue = false)]
        public bool ScannerEnabled { get => _scannerEnabled;
            set
            {
                _scannerEnabled = value;
                // Notifying lets the bound scanner view follow the flag; without it the view would
                // keep its old state.
                OnPropertyChanged("ScannerEnabled");
            }
        }
        public MarkAttendancePage()
        {
            InitializeComponent();
            ScannerEnabled = true;
            BindingContext = this;
        }

        public void scanView_OnScanResult(Result result)
        {

            if (!string.IsNullOrEmpty(result.Text))
            {
                // Turning scanning off first keeps further scans from sending a second request
                // while this one runs.
                ScannerEnabled = false;
                MarkAttendance(result.Text);
            }
            else
            {
                // The scanner reports from its own thread; an alert is made on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("Info", "Empty result", "Ok");
                });
            }
        }

        async void MarkAttendance(string qr)
        {
            ScannerEnabled = false;
            // Shared with both lambdas below; it stays null if the call throws, so the
            // continuation then adds no alert.
            IO.Swagger.Model.Result result= null;
            var api = new DefaultApi();
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultUpdateAttendanceAsync(Util.User.Id, qr);
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }


            }).ContinueWith((_re) => Device.BeginInvokeOnMainThread(async () =>
            {
                // Exceptions are caught inside the task, so this continuation runs after every
                // call.
                await LoaderHelper.HideLoader();
                
                // Success is judged only by the message containing "Updated"; any other non-empty
                // message is shown verbatim.
                if (result != null && result.Message != null && result.Message.Contains("Updated"))
                {
                    await DisplayAlert("Info", "Attendance marked successfully!", "Ok");
                    await Navigation.PopAsync();
                }
                else if (result != null && !string.IsNullOrEmpty(result.Message))
                {
                    await DisplayAlert("Error", result.Message, "Ok");
                }
                else if (result != null)
                {
                    await DisplayAlert("Error", "Some error occured", "Ok");
                }
                // Reached after every branch, so scanning resumes after errors and after a thrown
                // exception.
                ScannerEnabled = true;

            }));



        }
    }
}
