/*
 * Starts the Xamarin.Forms app on Android and registers the platform services that shared code
 * reaches through DependencyService. In OnCreate it initializes Forms, the current-activity plugin
 * and Xamarin.Essentials, creates the notification channel, subscribes to MessagingCenter messages
 * and registers a download receiver, all before LoadApplication, so App can use them from its
 * first moment. The subscriptions act on the native window: screenshot blocking, orientation,
 * layout direction, microphone permission and document downloads. OnDestroy removes every
 * subscription and the receiver. Extras from a tapped notification are routed to
 * NotificationHelper both on first launch and when a new intent reaches the running activity.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Database;
using NORVAFEN.Droid.Helpers;
using NORVAFEN.Droid.Services;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(AudioPlayService))]
[assembly: Dependency(typeof(NORVAFEN.Droid.Helpers.DeviceInfo))]
[assembly: Dependency(typeof(DocumentView))]
[assembly: Dependency(typeof(FirebaseAnalyticsService))]
[assembly: Dependency(typeof(IMessageService))]
[assembly: Dependency(typeof(ImageResizer))]
[assembly: Dependency(typeof(LanguageHelper))]
[assembly: Dependency(typeof(StorageService))]
[assembly: Dependency(typeof(ToolbarItemBadgeHelper))]
[assembly: ResolutionGroupName("NORVAFEN")]

namespace NORVAFEN.Droid
{
    /// <summary>
    /// With SingleTop, a launch intent that reaches this activity while it is on top goes to
    /// OnNewIntent instead of creating a second instance. The listed configuration changes, such as
    /// rotation, do not recreate the activity, so OnCreate's subscriptions and receiver are not set
    /// up twice.
    /// </summary>
    [Activity(Label = "NORVAFEN", Icon = "@mipmap/appicon", MainLauncher = true, LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Notifications posted on Android 8.0 and later must name this channel id, which
        /// CreateNotificationChannel registers.
        /// </summary>
        public const string CHANNEL_ID = "NORVAFEN_NOTIFICATIONS";
        /// <summary>
        /// Lets OnRequestPermissionsResult tell the microphone request apart from other permission
        /// replies.
        /// </summary>
        const int RECORD_AUDIO_REQUEST = 1;

        /// <summary>
        /// Set in OnCreate; SearchPageRenderer reaches the toolbar through it.
        /// </summary>
        public static MainActivity Instance { get; private set; }
        public static int NOTIFICATION_ID = 100;

        /// <summary>
        /// Kept so OnDestroy can unregister the same instance it registered.
        /// </summary>
        DownloadReceiver downloadReceiver;

        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate so the Forms activity uses this layout for its toolbar.
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
            // Set before LoadApplication, so code run during app startup can already reach the
            // activity.
            Instance = this;

            // Forms and Essentials must be initialized before LoadApplication builds App.
            Forms.Init(this, bundle);
            CrossCurrentActivity.Current.Init(this, bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            CreateNotificationChannel();
            // Subscribing before LoadApplication catches messages that App sends while starting.
            Subscribe();
            downloadReceiver = new DownloadReceiver();
            // Every download-complete broadcast arrives here; DownloadReceiver filters for the one
            // document it tracks.
            RegisterReceiver(downloadReceiver, new IntentFilter(DownloadManager.ActionDownloadComplete));

            new RecorderService(this).getMicrophoneAvailable();

            LoadApplication(new App());
            // When a notification tap started the app, its extras open the matching target; a
            // plain launch has none and does nothing.
            HandleNotification(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replaces Intent so later reads see the newest intent, not the one that first started
            // the activity.
            Intent = intent;
            HandleNotification(intent);
        }

        protected override void OnDestroy()
        {
            // Each Unsubscribe must use the same type arguments and message name as its Subscribe,
            // or the handler stays registered against the destroyed activity.
            MessagingCenter.Unsubscribe<string, Permissions>(this, "PermissionRequired");
            MessagingCenter.Unsubscribe<string, bool>(this, "LockScreenshot");
            MessagingCenter.Unsubscribe<string, bool>(this, "allowLandScapePortrait");
            MessagingCenter.Unsubscribe<string>(this, "LTR");
            MessagingCenter.Unsubscribe<string>(this, "RTL");
            MessagingCenter.Unsubscribe<string, string>(this, "Download");
            UnregisterReceiver(downloadReceiver);
            base.OnDestroy();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Forwarded so permission requests made through Xamarin.Essentials complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == RECORD_AUDIO_REQUEST)
            {
                // An empty grantResults array, which Android gives when the request is
                // interrupted, counts as denied.
                SetMicrophonePermission(grantResults.Length > 0 && grantResults[0] == Permission.Granted);
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        void Subscribe()
        {
            // The Permissions argument is not read: the handler always checks RecordAudio. When it
            // is already granted, the answer is given at once; otherwise the system dialog opens
            // and its reply arrives in OnRequestPermissionsResult.
            MessagingCenter.Subscribe<string, Permissions>(this, "PermissionRequired", (sender, permission) =>
            {
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.RecordAudio) == Permission.Granted)
                {
                    SetMicrophonePermission(true);
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.RecordAudio }, RECORD_AUDIO_REQUEST);
                }
            });

            MessagingCenter.Subscribe<string, bool>(this, "LockScreenshot", (sender, isEncrypted) =>
            {
                if (isEncrypted)
                {
                    // The Secure flag blocks screenshots and hides the window content in the
                    // recent-apps view.
                    Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
                }
                else
                {
                    Window.ClearFlags(WindowManagerFlags.Secure);
                }
            });

            MessagingCenter.Subscribe<string, bool>(this, "allowLandScapePortrait", (sender, allow) =>
            {
                // Sensor lets the screen follow the device's rotation; false locks it to portrait.
                RequestedOrientation = allow ? ScreenOrientation.Sensor : ScreenOrientation.Portrait;
            });

            // Mirrors the whole window's view tree for left-to-right or right-to-left languages.
            MessagingCenter.Subscribe<string>(this, "LTR", sender => Window.DecorView.LayoutDirection = LayoutDirection.Ltr);
            MessagingCenter.Subscribe<string>(this, "RTL", sender => Window.DecorView.LayoutDirection = LayoutDirection.Rtl);

            MessagingCenter.Subscribe<string, string>(this, "Download", (sender, url) =>
            {
                // The URL is handed to DownloaderService; the finished file is reported back
                // through DownloadReceiver.
                var intent = new Intent(this, typeof(DownloaderService));
                intent.PutExtra("url", url);
                StartService(intent);
            });
        }

        void SetMicrophonePermission(bool granted)
        {
            // The result is always stored, but only a grant is broadcast as PermissionGranted with
            // Permissions.Microphone.
            Util.SetHasPermission(Permissions.Microphone, granted);
            if (granted)
            {
                MessagingCenter.Send<string, Permissions>("PermissionGranted", "PermissionGranted", Permissions.Microphone);
            }
        }

        void CreateNotificationChannel()
        {
            // Notification channels exist only from Android 8.0 (API 26); earlier versions need
            // none.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
            // Running this on every OnCreate does not create a duplicate, since an existing
            // channel id is reused.
            var channel = new NotificationChannel(CHANNEL_ID, "NORVAFEN", NotificationImportance.Default);
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        // A tapped notification carries the FCM data pairs as extras (see MyFirebaseMessagingService).
        void HandleNotification(Intent intent)
        {
            // Both extras must parse as numbers, e.g. "3" and "42" give handleNotification(3, 42).
            // A null intent fails the first TryParse, so the second read never runs on null.
            if (int.TryParse(intent?.GetStringExtra("NotificationType"), out var type) && long.TryParse(intent.GetStringExtra("ReferenceID"), out var referenceId))
            {
                NotificationHelper.handleNotification(type, referenceId);
            }
        }

        // Sends the path of the document that DownloaderService queued last, once it is downloaded.
        class DownloadReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // -1 is returned when the broadcast carries no id, and it matches no queued
                // download.
                var id = intent.GetLongExtra(DownloadManager.ExtraDownloadId, -1);
                // Completions of other downloads are ignored; only the document DownloaderService
                // queued last is handled.
                if (id != DownloaderService.DocumentdownloadId)
                {
                    return;
                }
                // Queries DownloadManager by this id for the download's status and local file URI.
                var query = new DownloadManager.Query();
                query.SetFilterById(id);
                ICursor cursor = DownloadManager.FromContext(context).InvokeQuery(query);
                // Nothing is sent if the row is gone (MoveToNext is false) or the status is not
                // Successful.
                if (cursor.MoveToNext() && cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)) == (int)DownloadStatus.Successful)
                {
                    var localUri = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnLocalUri));
                    MessagingCenter.Send<string, string>("DownloadFinishedMessage", "DownloadFinishedMessage", Android.Net.Uri.Parse(localUri).Path);
                }
            }
        }
    }
}
