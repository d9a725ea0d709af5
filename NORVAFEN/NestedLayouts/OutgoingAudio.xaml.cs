/*
 * Plays a chat message's audio attachment through the shared media player and swaps the play,
 * pause and loading views to match. Play either resumes a paused track or starts the message's
 * attachment URL, then pulses the progress bar from a timer until the player stops. Pausing sets a
 * flag so that the next play resumes; when the item finishes, the handler clears that flag and
 * resets the views and the bar.
 */
using MediaManager;
using MediaManager.Media;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingAudio : NORVAFEN.Controls.DefaultViewCell
    {
        /// <summary>
        /// Set by pauseAudio and cleared by AudioFinished; it decides whether play resumes or
        /// starts over.
        /// </summary>
        bool ispaused;
        public OutgoingAudio()
        {
            InitializeComponent();
        }
        private IMediaManager AudioPlayer => CrossMediaManager.Current;
        private async void playAudio(object sender, EventArgs e)
        {
            PlayView.IsVisible = false;
            loader.IsVisible = true;
            var Data = ((ContentView)sender).BindingContext as IO.Swagger.Model.EnChatMessage;
            // After a pause, toggling resumes the current item instead of reloading the attachment
            // URL.
            if (ispaused)
            {
                await AudioPlayer.PlayPause();              
            }
            else
            {
                await AudioPlayer.Play(Data.AttachmentUrl);
            }
            loader.IsVisible = false;
            PauseView.IsVisible = true;
            await AudioIsPlaying();
            AudioPlayer.MediaItemFinished += AudioFinished;
        }
        private async void pauseAudio(object sender, EventArgs e)
        {
            if (AudioPlayer.IsPlaying())
            {
                await AudioPlayer.Pause();
            }
            PauseView.IsVisible = false;
            PlayView.IsVisible = true;
            ispaused = true;
        }
        private async Task AudioIsPlaying()
        {
            await Task.Run(() =>
            {
                double animation = 0;
                // The bar steps through 0.25, 0.5, 0.75 and 1, then wraps back to 0.25. Returning
                // false once the player stops ends the timer.
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    if (animation == 1)
                    {
                        animation = 0;
                    }
                    animation += 0.25;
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
            // Unsubscribes so that this handler runs once for each subscription made in playAudio.
            AudioPlayer.MediaItemFinished -= AudioFinished;
            PlayView.IsVisible = true;
            PauseView.IsVisible = false;
            ispaused = false;
            // Gives the last 250 ms animation step time to finish before the bar goes back to 0.
            await Task.Delay(250);
            animate(0);
        }
    }
}
