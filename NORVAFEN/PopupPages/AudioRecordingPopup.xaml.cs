/*
 * Pulses a microphone image while recording and, when tapped, broadcasts a stop-recording message
 * and closes the top popup. On appearing, a one-second timer runs the pulse, and the isPageRunning
 * flag, cleared on disappearing, stops that timer.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;


namespace NORVAFEN.PopupPages
{
    public partial class AudioRecordingPopup : PopupPage
    {
        private bool isPageRunning = false;

        public AudioRecordingPopup()
        {
            InitializeComponent();
            isPageRunning = true;
        }

        private async void MicroPhoneTapped(object sender, EventArgs e)
        {
            MessagingCenter.Send("StopRecording", "StopRecording");
            // Popping only when the stack is non-empty avoids popping from an empty stack.
            if(PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        private async Task AnimateMicroPhone()
        {
            await Task.Run(async() =>
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    Animate();
                    // The timer repeats while this is true, so it ends at the first tick after
                    // OnDisappearing.
                    return isPageRunning;
                });

            });
        }

        private async void Animate()
        {
            // The two 500 ms halves make one pulse fill the one-second timer period.
            await Micophone.ScaleTo(1.2, 500);
            await Micophone.ScaleTo(1, 500);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await AnimateMicroPhone();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            isPageRunning = false;
        }
    }

}
