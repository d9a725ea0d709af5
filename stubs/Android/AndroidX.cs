// Stand-in for the AndroidX libraries (Toolbar, SearchView, CardView, ViewCompat, NotificationCompat, ActivityCompat, ContextCompat), Firebase Messaging and Analytics, Plugin.CurrentActivity and the toolbar badge library (User.Badge).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Newtonsoft.Json;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        internal Toolbar(Context context, IMenu menu) : base(context) { Menu = menu; }

        public IMenu Menu { get; }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context) { }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public string Query { get; private set; }

        /// <summary>Sets the text as typing does: QueryTextChange reports it (nothing here submits).</summary>
        public void SetQuery(string query, bool submit)
        {
            Query = query;
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(query));
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(string newText) { NewText = newText; }

            public string NewText { get; }
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : ViewGroup
    {
        public CardView(Context context) : base(context) { }

        public float CardElevation { get; set; }
    }
}

namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }

            /// <summary>
            /// The icon is ignored here; Android refuses to post a notification that has no valid
            /// small icon.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            /// <summary>
            /// Auto-cancel and the sound are dropped, so the notification keeps neither.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetSound(Android.Net.Uri sound) => this;

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Notification Build() => notification;
        }
    }

    public class NotificationManagerCompat
    {
        NotificationManagerCompat() { }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public void Notify(int id, Notification notification) => NotificationManager.Instance.Notify(id, notification);
    }

    public static class ActivityCompat
    {
        /// <summary>The user of this device grants: the answer reaches the activity on the main thread.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            AndroidX.Core.Content.ContextCompat.Grant(permissions);
            // No dialog appears: each permission is granted at once and stored in the device
            // folder, unlike Android, which asks the user and may report a denial.
            Looper.MainLooper.Post(() => activity.PerformRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        static string GrantedFile => DeviceStorage.PathOf("granted_permissions.json");

        static List<string> Granted() => File.Exists(GrantedFile) ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(GrantedFile)) : new List<string>();

        internal static void Grant(string[] permissions)
        {
            lock (typeof(ContextCompat))
                File.WriteAllText(GrantedFile, JsonConvert.SerializeObject(Granted().Union(permissions).ToList()));
        }

        public static Permission CheckSelfPermission(Context context, string permission)
        {
            lock (typeof(ContextCompat))
                return Granted().Contains(permission) ? Permission.Granted : Permission.Denied;
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public override IBinder OnBind(Intent intent) => null;

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string p0)
        {
        }
    }

    /// <summary>A push message: its "title" and "body" entries make the notification part, the rest is the data.</summary>
    public class RemoteMessage
    {
        readonly Notification notification;

        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = data.Where(d => d.Key != "title" && d.Key != "body").ToDictionary(d => d.Key, d => d.Value);
            if (data.ContainsKey("title") || data.ContainsKey("body"))
                notification = new Notification(data.TryGetValue("title", out var title) ? title : null, data.TryGetValue("body", out var body) ? body : null);
        }

        /// <summary>
        /// The sender is always null here; Android gives the sender of the message.
        /// </summary>
        public string From => null;

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public class Notification
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }
}

namespace Firebase.Analytics
{
    /// <summary>Events are printed and kept in Logged (the last 100).</summary>
    public class FirebaseAnalytics
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();
        static readonly List<string> logged = new List<string>();

        FirebaseAnalytics() { }

        public static IReadOnlyList<string> Logged
        {
            get { lock (logged) return logged.ToList(); }
        }

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        /// <summary>
        /// The user id is only printed and is not attached to the events that follow.
        /// </summary>
        public void SetUserId(string id) => Console.WriteLine("ANALYTICS user " + id);

        public void LogEvent(string name, Bundle parameters)
        {
            var text = parameters == null ? name : name + " " + parameters;
            lock (logged)
            {
                logged.Add(text);
                if (logged.Count > 100)
                    logged.RemoveAt(0);
            }
            Console.WriteLine("ANALYTICS event " + text);
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivity();

        sealed class CurrentActivity : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public Context AppContext => Application.Context;

            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace User.Badge
{
    /// <summary>A menu item's icon showing a badge text.</summary>
    public class BadgeDrawable : Drawable
    {
        BadgeDrawable(string text) { Text = text; }

        public string Text { get; }

        public static void SetBadgeText(Context context, IMenuItem item, string text, Android.Graphics.Color backgroundColor, Android.Graphics.Color textColor)
        {
            item.SetIcon(new BadgeDrawable(text));
            Console.WriteLine("BADGE " + text);
        }
    }
}
