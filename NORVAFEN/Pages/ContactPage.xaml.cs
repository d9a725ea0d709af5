/*
 * Contact form page: a tap on the submit control briefly dims it, then checks that all four
 * entries are filled and the email passes the helper check, alerting on the first failure. Valid
 * input is copied into a contact record and sent through the generated API on a background task
 * while a loader shows. Outcomes and errors are reported on the main thread, which also hides the
 * loader, and success closes the page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        public ContactPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when any of the four entries is null or empty; whitespace-only text counts as
        /// filled.
        /// </summary>
        private bool isEmptyFields
        {
            get
            {
                return string.IsNullOrEmpty(Name_Entry.Text) || string.IsNullOrEmpty(Email_Entry.Text)
                    || string.IsNullOrEmpty(PhoneNum_Entry.Text) || string.IsNullOrEmpty(Message_Entry.Text);
            }
        }
        async void SubmitTapped(object sender, EventArgs e)
        {
            var view = sender as Controls.GradientLayout;
            // Fades to half opacity and back, 100 ms each way, before validating.
            await view.FadeTo(0.5, 100, Easing.Linear);
            await view.FadeTo(1, 100, Easing.Linear);
            // Empty fields are checked before email format, so each tap shows at most one alert.
            if (isEmptyFields)
                await DisplayAlert("Error", "Please fill all data", "Ok");
            else if (!(Helpers.UtilHelper.isValidEmail(Email_Entry.Text)))
                await DisplayAlert("Error", "Please enter valid email address", "Ok");
            else
                await AddContactDetail();
        }
        async Task AddContactDetail()
        {
            IO.Swagger.Api.DefaultApi api = new IO.Swagger.Api.DefaultApi();
            await Helpers.LoaderHelper.ShowLoader();
            IO.Swagger.Model.Result result = null;
            // The request runs off the UI thread, and result is captured so the continuation can
            // read it.
            await Task.Run(async () =>
            {
                try
                {
                    var contactInfo = new IO.Swagger.Model.ContactInfo();
                    contactInfo.ContactNo = this.PhoneNum_Entry.Text;
                    contactInfo.Email = this.Email_Entry.Text;
                    contactInfo.Message = this.Message_Entry.Text;
                    contactInfo.Name = this.Name_Entry.Text;
                    result = await api.DefaultContactUsAsync(contactInfo);
                }
                catch (Exception)
                {
                    // The error alert is raised here, which leaves result null.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((s) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only the exact message "Success" counts as success, and any other non-empty
                    // message is shown as the error. A null result matches no branch, because the
                    // catch block has already hidden the loader.
                    if (result != null && result.Message == "Success")
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Info", "Success", "Ok");
                        // Leaves the page once the success alert is dismissed.
                        await Navigation.PopAsync();
                    }
                    else if (result != null && !String.IsNullOrEmpty(result.Message))
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }

                }
                );
            });
        }
    }
}
