// Stand-in for Mono.Android's Android.App, Android.Content, Android.Content.PM and Android.Database: activities, services, intents, broadcasts, dialogs, notifications, downloads and preferences of the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Views;
using Newtonsoft.Json;

namespace Android.Content
{
    public abstract class Context
    {
        public const string ActivityService = "activity";
        public const string NotificationService = "notification";
        internal const string AppPackage = "com.norvafen.app";

        static readonly ContentResolver contentResolver = new ContentResolver();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly Dictionary<Type, Android.App.Service> services = new Dictionary<Type, Android.App.Service>();
        static int lastStartId;

        public ContentResolver ContentResolver => contentResolver;

        public string PackageName => AppPackage;

        public PackageManager PackageManager => PackageManager.Instance;

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService: return Android.App.ActivityManager.Instance;
                case NotificationService: return Android.App.NotificationManager.Instance;
                default: return null;
            }
        }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = Path.Combine(DeviceStorage.Folder, "Android", "data", AppPackage, "files", type ?? "");
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        /// <summary>No other app is installed here: a viewing intent is handed to the device, which prints it.</summary>
        public void StartActivity(Intent intent)
        {
            // Any intent with no data throws InvalidOperationException here, even one that names
            // an activity class, and one with data is only printed. Android instead starts the
            // named or resolved activity, and throws ActivityNotFoundException only when nothing
            // can handle the intent.
            if (intent.Data == null)
                throw new InvalidOperationException("No Activity found to handle " + intent);
            Console.WriteLine("OPEN " + intent.Data + " (" + intent.Type + ")");
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add((receiver, filter));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Each receiver registered for the intent's action gets it on the main thread.</summary>
        public void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (receivers)
                targets = receivers.Where(r => r.Filter.Action == intent.Action).Select(r => r.Receiver).ToList();
            foreach (var receiver in targets)
                Looper.MainLooper.Post(() => receiver.OnReceive(this, intent));
        }

        /// <summary>Creates the service once (OnCreate), then hands it the intent (OnStartCommand), on the main thread.</summary>
        public void StartService(Intent service)
        {
            Looper.MainLooper.Post(() =>
            {
                Android.App.Service instance;
                lock (services)
                {
                    if (!services.TryGetValue(service.ComponentType, out instance))
                    {
                        instance = (Android.App.Service)Activator.CreateInstance(service.ComponentType);
                        services[service.ComponentType] = instance;
                        instance.OnCreate();
                    }
                }
                instance.OnStartCommand(service, 0, Interlocked.Increment(ref lastStartId));
            });
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ContentResolver
    {
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        readonly List<string> categories = new List<string>();

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }

        internal Type ComponentType { get; }

        internal Android.Net.Uri Data { get; private set; }

        internal string Type { get; private set; }

        internal ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, long value)
        {
            extras[name] = value;
            return this;
        }

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;

        public long GetLongExtra(string name, long defaultValue) => extras.TryGetValue(name, out var value) && value is long l ? l : defaultValue;

        public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " typ=" + Type + " cmp=" + ComponentType?.Name + " }";
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        NoHistory = 0x40000000,
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    /// <summary>One JSON file per name in the device folder's shared_prefs.</summary>
    sealed class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly object fileLock = new object();
        readonly string file;
        readonly Dictionary<string, string> edits = new Dictionary<string, string>();

        public SharedPreferences(string name)
        {
            file = DeviceStorage.PathOf("shared_prefs", name + ".json");
        }

        Dictionary<string, string> Read() => File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public string GetString(string key, string defValue)
        {
            lock (fileLock)
                return Read().TryGetValue(key, out var value) ? value : defValue;
        }

        /// <summary>
        /// Every Edit call on one instance returns that same object, so uncommitted PutString edits
        /// are shared between editors. Android returns a new editor on each Edit call.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            edits[key] = value;
            return this;
        }

        public void Apply()
        {
            lock (fileLock)
            {
                var values = Read();
                foreach (var edit in edits)
                    values[edit.Key] = edit.Value;
                File.WriteAllText(file, JsonConvert.SerializeObject(values));
            }
            edits.Clear();
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs() { }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter
    {
        public IntentFilter(string action) { Action = action; }

        internal string Action { get; }
    }
}

namespace Android.Content.PM
{
    /// <summary>The apps of this device: only this app is installed.</summary>
    public class PackageManager
    {
        internal static readonly PackageManager Instance = new PackageManager();
        static readonly string[] appPermissions = { "android.permission.INTERNET", Android.Manifest.Permission.RecordAudio, "android.permission.WRITE_EXTERNAL_STORAGE" };

        PackageManager() { }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var result = new List<ResolveInfo>();
            // Only the action is checked: any MAIN intent resolves to this app, whatever its
            // categories, and the flags are ignored. Android resolves against every installed
            // app's declared filters.
            if (intent.Action == Intent.ActionMain)
                result.Add(new ResolveInfo(Context.AppPackage));
            return result;
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Context.AppPackage)
                throw new NameNotFoundException();
            return new PackageInfo(packageName, flags.HasFlag(PackageInfoFlags.Permissions) ? appPermissions : null);
        }

        public class NameNotFoundException : Exception
        {
        }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Permissions = 0x1000,
    }

    public class PackageItemInfo
    {
        public string PackageName { get; internal set; }
    }

    public class ActivityInfo : PackageItemInfo
    {
    }

    public class ResolveInfo
    {
        internal ResolveInfo(string packageName) { ActivityInfo = new ActivityInfo { PackageName = packageName }; }

        public ActivityInfo ActivityInfo { get; }
    }

    public class PackageInfo
    {
        internal PackageInfo(string packageName, IList<string> requestedPermissions)
        {
            PackageName = packageName;
            RequestedPermissions = requestedPermissions;
        }

        public string PackageName { get; }

        public IList<string> RequestedPermissions { get; }
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        Sensor = 4,
    }

    public enum LaunchMode
    {
        SingleTop = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public class Application : ContextWrapper
    {
        static readonly Application application = new Application();

        Application() { }

        public static Context Context => application;
    }

    public class Activity : ContextWrapper
    {
        internal static Activity Running { get; private set; }
        internal readonly List<View> Views = new List<View>();

        public Activity()
        {
            Window = new Window(this);
        }

        public Intent Intent { get; set; }

        public Window Window { get; }

        public ScreenOrientation RequestedOrientation { get; set; }

        public bool IsFinishing { get; private set; }

        public View FindViewById(int id) => Views.FirstOrDefault(v => v.Id == id);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void Finish()
        {
            IsFinishing = true;
            Console.WriteLine("FINISH " + GetType().Name);
            // Only OnDestroy runs after Finish. Android first calls OnPause and OnStop on a
            // started activity.
            Looper.MainLooper.Post(() =>
            {
                if (Running == this)
                    Running = null;
                OnDestroy();
            });
        }

        /// <summary>Host entry: Android creates and starts the activity on the main thread.</summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            Looper.MainLooper.Send(() =>
            {
                if (Intent == null)
                    Intent = new Intent(Intent.ActionMain);
                Running = this;
                OnCreate(savedInstanceState);
                OnStart();
            });
        }

        /// <summary>Host entry: a new intent for the running activity (a notification tap).</summary>
        public void PerformNewIntent(Intent intent) => Looper.MainLooper.Send(() => OnNewIntent(intent));

        /// <summary>Host entry: the answer to a permission request.</summary>
        public void PerformRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) =>
            Looper.MainLooper.Send(() => OnRequestPermissionsResult(requestCode, permissions, grantResults));
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2,
    }

    [Flags]
    public enum StartCommandFlags
    {
    }

    public class Dialog
    {
        public void Hide() => AlertDialog.Remove(this);
    }

    public class AlertDialog : Dialog
    {
        static readonly List<AlertDialog> shown = new List<AlertDialog>();
        EventHandler<DialogClickEventArgs> positiveHandler;

        AlertDialog() { }

        /// <summary>The dialogs on the screen: shown and not hidden.</summary>
        public static IReadOnlyList<AlertDialog> Shown
        {
            get { lock (shown) return shown.ToList(); }
        }

        public string Title { get; private set; }

        public string Message { get; private set; }

        public string PositiveButtonText { get; private set; }

        internal static void Remove(Dialog dialog)
        {
            lock (shown)
                shown.Remove(dialog as AlertDialog);
        }

        /// <summary>A tap on the positive button, on the main thread.</summary>
        public void ClickPositive() => Looper.MainLooper.Send(() => positiveHandler?.Invoke(this, new DialogClickEventArgs()));

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable) => this;

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.PositiveButtonText = text;
                dialog.positiveHandler = handler;
                return this;
            }

            public AlertDialog Show()
            {
                lock (shown)
                    shown.Add(dialog);
                Console.WriteLine("DIALOG: " + dialog.Title + ": " + dialog.Message + " [" + dialog.PositiveButtonText + "]");
                return dialog;
            }
        }
    }

    public class ActivityManager
    {
        internal static readonly ActivityManager Instance = new ActivityManager();

        ActivityManager() { }

        /// <summary>Only this app's own process is reported, as on current Android.</summary>
        public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo> { new RunningAppProcessInfo(Context.AppPackage) };

        public void RestartPackage(string packageName) => Console.WriteLine("RESTART " + packageName);

        public class RunningAppProcessInfo
        {
            internal RunningAppProcessInfo(string processName) { ProcessName = processName; }

            public string ProcessName { get; }
        }
    }

    [Flags]
    public enum DownloadStatus
    {
        Pending = 1,
        Running = 2,
        Successful = 8,
        Failed = 16,
    }

    public enum DownloadVisibility
    {
        Visible = 0,
    }

    /// <summary>Downloads a URL into the device folder in the background and broadcasts ActionDownloadComplete.</summary>
    public class DownloadManager
    {
        public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";
        public const string ExtraDownloadId = "extra_download_id";
        public const string ColumnUri = "uri";
        public const string ColumnLocalUri = "local_uri";
        public const string ColumnStatus = "status";

        static readonly DownloadManager instance = new DownloadManager();
        static readonly HttpClient http = new HttpClient();
        static long lastId;
        readonly List<Download> downloads = new List<Download>();

        DownloadManager() { }

        public static DownloadManager FromContext(Context context) => instance;

        public long Enqueue(Request request)
        {
            var url = request.Uri.ToString();
            var download = new Download
            {
                Id = Interlocked.Increment(ref lastId),
                Uri = url,
                Path = request.DestinationPath ?? DeviceStorage.PathOf(Android.OS.Environment.DirectoryDownloads, url.Split('/').Last()),
                Status = DownloadStatus.Pending,
            };
            lock (downloads)
                downloads.Add(download);
            Task.Run(async () =>
            {
                download.Status = DownloadStatus.Running;
                try
                {
                    var bytes = await http.GetByteArrayAsync(url);
                    File.WriteAllBytes(download.Path, bytes);
                    download.Status = DownloadStatus.Successful;
                    Console.WriteLine("DOWNLOADED " + url + " -> " + download.Path);
                }
                catch (Exception ex)
                {
                    download.Status = DownloadStatus.Failed;
                    Console.WriteLine("DOWNLOAD FAILED " + url + ": " + ex.Message);
                }
                Application.Context.SendBroadcast(new Intent(ActionDownloadComplete).PutExtra(ExtraDownloadId, download.Id));
            });
            return download.Id;
        }

        public ICursor InvokeQuery(Query query)
        {
            lock (downloads)
            {
                // The cursor has only the id, uri, local_uri and status columns. Android's
                // download cursor has more, such as title, reason and byte counts, and asking for
                // those here gives -1.
                var rows = downloads
                    .Where(d => query.Status == null || (query.Status.Value & d.Status) != 0)
                    .Where(d => query.Ids == null || query.Ids.Contains(d.Id))
                    .Select(d => new object[] { d.Id, d.Uri, d.Status == DownloadStatus.Successful ? new Uri(d.Path).AbsoluteUri : null, (int)d.Status })
                    .ToList();
                return new Cursor(new[] { "_id", ColumnUri, ColumnLocalUri, ColumnStatus }, rows);
            }
        }

        sealed class Download
        {
            public long Id;
            public string Uri;
            public string Path;
            public volatile DownloadStatus Status;
        }

        sealed class Cursor : ICursor
        {
            readonly string[] columns;
            readonly List<object[]> rows;
            int position = -1;

            public Cursor(string[] columns, List<object[]> rows)
            {
                this.columns = columns;
                this.rows = rows;
            }

            public bool MoveToNext() => ++position < rows.Count;

            public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

            public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();

            public int GetInt(int columnIndex) => Convert.ToInt32(rows[position][columnIndex]);
        }

        public class Query
        {
            internal DownloadStatus? Status { get; private set; }

            internal long[] Ids { get; private set; }

            public Query SetFilterByStatus(DownloadStatus flags)
            {
                Status = flags;
                return this;
            }

            public Query SetFilterById(params long[] ids)
            {
                Ids = ids;
                return this;
            }
        }

        public class Request
        {
            public Request(Android.Net.Uri uri) { Uri = uri; }

            internal Android.Net.Uri Uri { get; }

            internal string DestinationPath { get; private set; }

            /// <summary>
            /// This setter and the other ones that return this without storing anything ignore
            /// their arguments. Android applies notification visibility, the title, network limits
            /// and whether the download shows in the downloads UI.
            /// </summary>
            public Request SetNotificationVisibility(DownloadVisibility visibility) => this;

            public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
            {
                DestinationPath = DeviceStorage.PathOf(dirType, subPath);
                return this;
            }

            public Request SetAllowedOverMetered(bool allow) => this;

            public Request SetVisibleInDownloadsUi(bool isVisible) => this;

            public Request SetTitle(string title) => this;

            public Request SetAllowedOverRoaming(bool allowed) => this;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
    }

    public sealed class PendingIntent
    {
        readonly Intent intent;

        PendingIntent(Intent intent) { this.intent = intent; }

        /// <summary>
        /// The request code and flags are ignored, so a OneShot PendingIntent can be sent any
        /// number of times. Android cancels a OneShot intent after its first send.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        /// <summary>As a tap on the notification: the running activity gets the intent, or a new one starts with it.</summary>
        public void Send()
        {
            var running = Activity.Running;
            // A running activity of the same class always gets the intent through OnNewIntent,
            // whatever the intent's flags or the activity's launch mode. On Android, a standard
            // launch mode without SingleTop or ClearTop creates a new instance instead.
            if (running != null && !running.IsFinishing && running.GetType() == intent.ComponentType)
            {
                running.PerformNewIntent(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activity.PerformCreate(null);
        }
    }

    public class Notification
    {
        internal int Id { get; set; }

        internal string ChannelId { get; set; }

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }
    }

    public enum NotificationImportance
    {
        Default = 3,
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; }

        internal string Id { get; }
    }

    /// <summary>The notification tray: what was posted, printed and kept in Posted.</summary>
    public class NotificationManager
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        static readonly List<Notification> posted = new List<Notification>();
        static readonly HashSet<string> channels = new HashSet<string>();

        NotificationManager() { }

        public static IReadOnlyList<Notification> Posted
        {
            get { lock (posted) return posted.ToList(); }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels)
                channels.Add(channel.Id);
        }

        internal void Notify(int id, Notification notification)
        {
            lock (channels)
            {
                if (!channels.Contains(notification.ChannelId))
                {
                    Console.WriteLine("NOTIFICATION DROPPED (no channel " + notification.ChannelId + "): " + notification.Title);
                    return;
                }
            }
            notification.Id = id;
            lock (posted)
            {
                posted.RemoveAll(n => n.Id == id);
                posted.Add(notification);
            }
            Console.WriteLine("NOTIFICATION: " + notification.Title + ": " + notification.Text);
        }
    }
}
