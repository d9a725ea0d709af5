/*
 * Plays a chat message's audio attachment inside a list cell, switching between play and pause
 * views, a loader and a looping progress bar. Play either starts the bound message's AttachmentUrl
 * or resumes after a pause, then starts a 250 ms timer that steps the bar while the player reports
 * playing. The ispaused flag chooses between resuming and starting anew; the finish handler clears
 * it and restores the play view.
 */
using MediaManager;
using MediaManager.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingAudio : Controls.DefaultViewCell
    {
        /// <summary>
        /// Each read returns CrossMediaManager.Current, so every cell drives the same player.
        /// </summary>
        private IMediaManager AudioPlayer { get => CrossMediaManager.Current; }
        private bool ispaused = false;

        public IncomingAudio()
        {
            InitializeComponent();
        }

        private async void playAudio(object sender, System.EventArgs e)
        {
            PlayView.IsVisible = false;
            loader.IsVisible = true;
            var item = ((ContentView)sender).BindingContext as IO.Swagger.Model.EnChatMessage;
            // After a pause, PlayPause resumes the current item instead of loading the URL again.
            if (ispaused)
                await AudioPlayer.PlayPause();
            else
                await AudioPlayer.Play(item.AttachmentUrl);
            loader.IsVisible = false;
            PauseView.IsVisible = true;
            await AudioIsPlaying();
            // AudioFinished removes this subscription when the item ends.
            AudioPlayer.MediaItemFinished += AudioFinished;
        }

        private async void pauseAudio(object sender, System.EventArgs e)
        {
            if (AudioPlayer.IsPlaying())
                await AudioPlayer.Pause();
            PauseView.IsVisible = false;
            PlayView.IsVisible = true;
            ispaused = true;
        }

        private async System.Threading.Tasks.Task AudioIsPlaying()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                double animation = 0;
                Device.StartTimer(System.TimeSpan.FromMilliseconds(250), () =>
                {
                    // The bar steps 0.25, 0.5, 0.75, 1, then wraps to 0.25, so it loops; the timer
                    // stops once IsPlaying returns false.
                    if (animation == 1) animation = 0;
                    animation = animation + 0.25;
                    animate(animation);
                    return AudioPlayer.IsPlaying();
                });
            });
        }

        private async void animate(double progress)
        {
            await ProgressBar.ProgressTo(progress, 250, Easing.SinInOut);
        }


        private async void AudioFinished(object sender, MediaItemEventArgs e)
        {
            AudioPlayer.MediaItemFinished -= AudioFinished;
            PlayView.IsVisible = true;
            PauseView.IsVisible = false;
            ispaused = false;
            // The bar goes back to 0 after one timer interval.
            await System.Threading.Tasks.Task.Delay(250);
            animate(0);
        }
    }
}
