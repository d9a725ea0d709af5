/*
 * Reaches the Android head's services through DependencyService on the main looper, or through the
 * activity itself. It then reads each result from what the Android classes record: shown dialogs,
 * window flags, toasts, logged analytics events, toolbar menu icons and posted notifications.
 * Cases share the phone through AppFixture, so a case that leaves the app changed starts it
 * afresh. Counts such as the analytics log are compared with a value taken before the action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.Media;
using Android.Views;
using NORVAFEN.Droid;
using NORVAFEN.Droid.Services;
using NORVAFEN.Interfaces;
using Server;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // The Android head's own jobs (002) on the Android stand-in, reached as the app reaches them.
    [Collection("App")]
    public class AndroidHeadTests
    {
        readonly AppFixture app;
        public AndroidHeadTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Looks T up through DependencyService on the main looper and returns it to the calling
        /// thread.
        /// </summary>
        static T Get<T>() where T : class => Android.OS.Looper.MainLooper.Send(() => DependencyService.Get<T>());

        /// <summary>
        /// True while the activity's window has the Secure flag, which keeps its content out of
        /// screenshots.
        /// </summary>
        bool Secure() => MainActivity.Instance.Window.Flags.HasFlag(WindowManagerFlags.Secure);

        [Fact]
        public void RecorderCheckBlocksTheAppWhileAnotherAppHoldsTheMicrophone()
        {
            app.Fresh();
            // Another recorder takes the microphone before the app's check runs: 44100 Hz, mono,
            // with a 44100-byte buffer.
            var other = new AudioRecord(AudioSource.Mic, 44100, ChannelIn.Mono, Android.Media.Encoding.Default, 44100);
            other.StartRecording();
            try
            {
                // A longer wait than AppFixture.Timeout is given for the dialog to appear.
                Assert.True(app.Phone.WaitFor(() => Android.App.AlertDialog.Shown.Any(), TimeSpan.FromSeconds(45)), app.Phone.Render());
            }
            finally
            {
                // Released in finally, so the microphone is free for later cases even when the
                // wait fails.
                other.Release();
            }
            app.See("Recorder detected!");
            var activity = MainActivity.Instance;
            // Answering Okay must finish the activity that showed the alert, so that activity is
            // captured first.
            app.Phone.Answer("Okay");
            Assert.True(activity.IsFinishing);
            // Every recorded dialog is hidden and the app is started afresh, since this activity
            // has finished.
            foreach (var dialog in Android.App.AlertDialog.Shown)
                dialog.Hide();
            app.Fresh();
        }

        [Fact]
        public void LockScreenshotFollowsTheStudentsEncryptionFlag()
        {
            app.SignIn("ayesha@example.com", "Student@123");
            Assert.True(app.Phone.WaitFor(Secure, AppFixture.Timeout));
            // The flag is checked at once after Send, so it must be cleared while the message is
            // handled.
            Android.OS.Looper.MainLooper.Send(() => MessagingCenter.Send<string, bool>("LockScreenshot", "LockScreenshot", false));
            Assert.False(Secure());
        }

        [Fact]
        public void StorageKeepsTheSavedValueAndMessagesToast()
        {
            app.Fresh();
            var storage = Get<IStorage>();
            // Nothing is saved after a fresh start; SaveData stores a fixed value, Steak, which
            // must survive a restart.
            Assert.Null(storage.GetData());
            storage.SaveData();
            app.Phone.Restart();
            Assert.Equal("Steak", Get<IStorage>().GetData());
            // Toasts are raised on the main looper; Toast.LastText holds only the latest text, so
            // each check follows its own call.
            Android.OS.Looper.MainLooper.Send(() => Get<IMessage>().showShortAlert("Saved"));
            Assert.Equal("Saved", Android.Widget.Toast.LastText);
            Android.OS.Looper.MainLooper.Send(() => Get<IMessage>().showLongAlert("Saved again"));
            Assert.Equal("Saved again", Android.Widget.Toast.LastText);
        }

        [Fact]
        public void AnalyticsLogsTheHomePageEvent()
        {
            // Logged keeps every event of the run, so only a rise over this earlier count shows
            // that the sign-in logged one.
            var before = Firebase.Analytics.FirebaseAnalytics.Logged.Count(e => e == "OnMainPage");
            app.SignIn("sara@example.com", "Student@123");
            Assert.True(app.Phone.WaitFor(() => Firebase.Analytics.FirebaseAnalytics.Logged.Count(e => e == "OnMainPage") > before, AppFixture.Timeout));
        }

        [Fact]
        public void BadgeGoesOnTheToolbarItemAndStaysOnAnEmptyValue()
        {
            app.Fresh();
            app.See("Applied Knowledge");
            var page = Android.OS.Looper.MainLooper.Send(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);
            // Reads the text of the badge on the second toolbar menu item, or null if that icon is
            // no BadgeDrawable.
            string Badge() => Android.OS.Looper.MainLooper.Send(() =>
                (((AndroidX.AppCompat.Widget.Toolbar)MainActivity.Instance.FindViewById(Resource.Id.toolbar)).Menu.GetItem(1).Icon as User.Badge.BadgeDrawable)?.Text);
            Get<IToolbarItemBadge>().SetBadge(page, page.ToolbarItems[1], "3", Color.Black, Color.White);
            Assert.True(app.Phone.WaitFor(() => Badge() == "3", AppFixture.Timeout));
            // An empty value is expected to change nothing; with no condition to wait for, the
            // case waits for idle and then finds 3 still shown.
            Get<IToolbarItemBadge>().SetBadge(page, page.ToolbarItems[1], "", Color.Black, Color.White);
            app.Phone.WaitIdle();
            Assert.Equal("3", Badge());
        }

        [Fact]
        public void LanguageHelperMapsAndroidLocales()
        {
            var localize = Get<ILocalize>();
            try
            {
                // Each tuple gives a Java language and country and the expected .NET culture name;
                // for instance in and ID give id-ID and gsw and CH give de-CH, while ar with no
                // country gives the bare language.
                foreach (var (language, country, culture) in new[] { ("in", "ID", "id-ID"), ("ms", "MY", "ms"), ("gsw", "CH", "de-CH"), ("ar", "", "ar"), ("en", "US", "en-US"), ("en", "ES", "en-ES") })
                {
                    Java.Util.Locale.Default = new Java.Util.Locale(language, country);
                    Assert.Equal(culture, localize.GetCurrentCultureInfo().Name);
                }
            }
            finally
            {
                // Cleared in finally whether or not a pair fails.
                Java.Util.Locale.Default = null;
            }
        }

        [Fact]
        public void AudioPlayServiceMeasuresAndPlaysAVoiceNote()
        {
            var file = Path.Combine(Store.FilesDir, "voice.wav");
            var audio = Get<IPlayService>();
            var seconds = audio.GetDuration(file);
            Assert.True(seconds > 0);
            // The int cast cuts the duration to whole seconds, 3.7 seconds giving 3, and
            // VideoLength must match that.
            Assert.Equal((int)seconds, audio.VideoLength(file));
            var finished = false;
            audio.OnFinishedPlaying = () => finished = true;
            Android.OS.Looper.MainLooper.Send(() => audio.Play(file));
            // The wait allows the note's length plus ten seconds.
            Assert.True(app.Phone.WaitFor(() => finished, TimeSpan.FromSeconds(seconds + 10)));

            // A second note played while the first plays stops the first: only one finishes.
            var finishes = 0;
            audio.OnFinishedPlaying = () => finishes++;
            Android.OS.Looper.MainLooper.Send(() => audio.Play(file));
            Android.OS.Looper.MainLooper.Send(() => audio.Play(file));
            Assert.True(app.Phone.WaitFor(() => finishes > 0, TimeSpan.FromSeconds(seconds + 10)));
            // A second finish is looked for over two more seconds and must not come.
            Assert.False(app.Phone.WaitFor(() => finishes > 1, TimeSpan.FromSeconds(2)));
        }

        [Fact]
        public void ImageResizerFreesThePhotosBitmaps()
        {
            byte[] photo;
            using (var bitmap = new SkiaSharp.SKBitmap(3000, 2000))
            {
                bitmap.Erase(SkiaSharp.SKColors.SkyBlue);
                // A 3000 by 2000 JPEG, far above the 500 by 500 target.
                photo = bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90).ToArray();
            }
            var resizer = Get<IResizeImage>();
            long Resident()
            {
                using (var process = Process.GetCurrentProcess())
                    return process.WorkingSet64;
            }
            // One resize runs before the baseline, so memory taken on first use does not count
            // against the limit.
            Assert.NotEmpty(resizer.ResizeImage(photo, 500, 500));
            var before = Resident();
            // The limit, 3 × 3000 × 2000 × 4 bytes = 72,000,000 bytes (about 69 MB), allows three
            // such bitmaps at four bytes a pixel; the message reports the growth in MiB by
            // dividing by 1048576.
            for (int i = 0; i < 10; i++)
                resizer.ResizeImage(photo, 500, 500);
            // Ten photos of 24 MB each stay in memory when their bitmaps are not freed.
            Assert.True(Resident() - before < 3 * 3000 * 2000 * 4, (Resident() - before) / 1048576 + " MB more");
        }

        [Fact]
        public void PushWithoutReferenceDataStillShowsItsNotification()
        {
            // A push with only a title and a body, and no reference data, must still post a
            // notification whose text is the body.
            app.Phone.Push(new Dictionary<string, string> { ["title"] = "Institute", ["body"] = "Classes resume on Monday" });
            Assert.Contains(Android.App.NotificationManager.Posted, n => n.Text == "Classes resume on Monday");
        }

        [Fact]
        public void DownloaderServiceRestartedWithoutItsIntentQueuesNothing()
        {
            // After the process is killed, Android restarts the sticky service with a null intent.
            var result = Android.OS.Looper.MainLooper.Send(() => new DownloaderService().OnStartCommand(null, 0, 1));
            // NotSticky tells Android not to recreate the service after it is killed, so no
            // further null intent follows.
            Assert.Equal(Android.App.StartCommandResult.NotSticky, result);
        }
    }
}
