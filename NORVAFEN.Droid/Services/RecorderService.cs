/*
 * Periodically checks whether the microphone can be opened, by briefly starting an AudioRecord on
 * a worker thread. If it cannot, the code asks Android to restart every launcher app that requests
 * audio recording, except this app. It then shows a dialog whose button closes MainActivity.
 * getMicrophoneAvailable starts a repeating 40-second timer. The dialog uses the context passed to
 * the constructor, which must be an activity for it to show.
 */
using System;
using Android.Content;
using Android.Media;
using System.Threading.Tasks;
using Android.App;

using Java.Lang;
using Xamarin.Forms;
using Plugin.CurrentActivity;

namespace NORVAFEN.Droid.Services
{
    public class RecorderService
    {
        readonly Context context;
        MediaRecorder[] recorder;
        int count;

        public RecorderService(Context _context)
        {

            context = _context;
            count = 0;
        }

        public async void getMicrophoneAvailable()
        {
            count++;


            recorder = new MediaRecorder[1];


            // The first check runs 40 seconds after the call, not at once. Returning true keeps
            // the timer repeating, and each call to getMicrophoneAvailable adds another such
            // timer.
            Device.StartTimer(TimeSpan.FromSeconds(40), () =>
           {
               Task.Run(() =>
               {
                   try
                   {

                       if (!validateMicAvailability())
                       {
                           RecorderAppDetector appDetector = new RecorderAppDetector();


                           var packages = appDetector.getPackagesName();
                           var runningApps = appDetector.getRunningApps(context);

                           ActivityManager manager = (ActivityManager)context.GetSystemService(Context.ActivityService);
                           foreach (string packageName in packages)
                           {
                               if (packageName != context.PackageName)
                               {
                                   try
                                   {
                                       // Each package is tried on its own, and a failure is
                                       // caught, so one failing package does not stop the rest.
                                       manager.RestartPackage(packageName);
                                   }
                                   catch (System.Exception ex) { }
                               }


                           }


                           ShowError("WARNING!!!", "Recorder detected! App is shutting down, If you seeing this by mistake please restart your phone");
                       }


                   }
                   catch (IllegalStateException ex)
                   {
                       ShowError("WARNING!!!", "Recorder detected! App is shutting down");

                   }
                   catch (System.Exception ex)
                   {

                   }
               });

               return true;
           }
            );

        }

        private bool validateMicAvailability()
        {
            bool available = true;
            // The recorder uses 44100 Hz mono with a 44100-byte buffer. With the default 16-bit
            // PCM encoding, that buffer holds about half a second of audio.
            AudioRecord audioRecord = new AudioRecord(AudioSource.Mic, 44100, ChannelIn.Mono, Android.Media.Encoding.Default, 44100);
            try
            {
                // A fresh recorder should report Stopped. Any other state marks the microphone
                // unavailable.
                if (audioRecord.RecordingState != RecordState.Stopped)
                {
                    available = false;
                }

                audioRecord.StartRecording();

                // tikrinam vel recording state, ar startino irasymas
                if (audioRecord.RecordingState != RecordState.Recording)
                {
                    audioRecord.Stop();
                    available = false;
                }

                // Stop runs again even after the stop above, and the result stays false.
                audioRecord.Stop();

            }
            catch (System.Exception ex)
            {

                // Any exception, such as a recorder that failed to initialize, counts as the
                // microphone being unavailable.
                return false;
            }
            finally
            {
                // The finally block releases the native recorder on every path, including the
                // early return.
                audioRecord.Release();
                audioRecord = null;
            }
            return available;
        }

        private void ShowError(string title, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Android.App.AlertDialog.Builder builder = new AlertDialog.Builder(context);
                builder.SetTitle(title);
                builder.SetMessage(message);
                builder.SetCancelable(false);
                builder.SetPositiveButton("Okay", (sender, e) =>
                {
                    ((AlertDialog)sender).Hide();
                    // Okay hides the dialog and finishes MainActivity if an instance exists.
                    MainActivity.Instance?.Finish();
                });

                try
                {
                    // An exception from Show, for example when the context's activity is no longer
                    // running, is swallowed.
                    builder.Show();
                }
                catch (System.Exception ex)
                {

                }

            });
        }

    }


}
