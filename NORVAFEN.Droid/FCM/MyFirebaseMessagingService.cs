/*
 * Receives Firebase push messages and, when the data payload matches an open chat or inbox screen,
 * tells that page through MessagingCenter to refresh. It then posts a system notification whose
 * tap reopens MainActivity with the payload as extras. OnMessageReceived reads the notification
 * title and body plus three data keys and hands them to SendNotification. Notification ids come
 * from MainActivity.NOTIFICATION_ID, a counter shared with that activity. New registration tokens
 * are passed to UtilHelper.HandleFCMToken.
 */
using System.Collections.Generic;
using AndroidX.Core.App;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Util;
using Firebase.Messaging;
using NORVAFEN.Helpers;
using Xamarin.Forms;

namespace NORVAFEN.Droid.FCM
{
    /// <summary>
    /// The intent filter lets Android route Firebase messaging events to this service.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT", "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";

        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(TAG, "From: " + message.From);
            Log.Debug(TAG, "Notification Message Body: " + message.GetNotification().Body);


            string messageBody = message.GetNotification().Body;
            string title = message.GetNotification().Title;

            Log.Debug(TAG, "From: " + message.From);
            Log.Debug(TAG, "Notification Message Body: " + messageBody);


            // A missing key leaves its out variable null, so the block below runs only when all
            // three keys are present and non-empty.
            message.Data.TryGetValue("ReferenceID", out var refereceId);
            message.Data.TryGetValue("NotificationType", out var notificationType);
            message.Data.TryGetValue("SubReferenceID", out var subRefereceId);

            if (!string.IsNullOrEmpty(refereceId) && !string.IsNullOrEmpty(notificationType) && !string.IsNullOrEmpty(subRefereceId))
            {
                int nType = int.Parse(notificationType);
                int rId = int.Parse(refereceId);
                int srId = int.Parse(subRefereceId);

                // Type 1 with the chat page open for the person given by ReferenceID refreshes
                // that chat. Type 1 with the inbox open refreshes the inbox instead. Any other
                // type sends nothing. Both messages carry SubReferenceID.
                if (nType == 1 && NotificationHelper.IsChatPage && NotificationHelper.ChatPersonId == rId)
                {
                    MessagingCenter.Send<string, int>("UpdateChat", "UpdateChat", srId);
                }
                else if (nType == 1 && NotificationHelper.IsInboxPage)
                {
                    MessagingCenter.Send<string, int>("UpdateInbox", "UpdateInbox", srId);

                }
            }




            // The notification is posted in every case, even after an open page was told to
            // update.
            SendNotification(title, messageBody, message.Data);

        }

        void SendNotification(string title, string messageBody, IDictionary<string, string> data)
        {

            var intent = new Intent(MainActivity.Instance, typeof(MainActivity));
            // ClearTop brings an existing MainActivity forward and removes the activities above
            // it, instead of stacking a second copy.
            intent.AddFlags(ActivityFlags.ClearTop);
            foreach (var key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
            }

            // Each notification gets a new id, so an earlier one is not replaced. The distinct
            // request code also keeps each pending intent, and its extras, apart from earlier
            // ones.
            MainActivity.NOTIFICATION_ID++;

            // OneShot lets the pending intent be used only once.
            var pendingIntent = PendingIntent.GetActivity(MainActivity.Instance, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.OneShot);

            var notificationBuilder = new NotificationCompat.Builder(MainActivity.Instance, MainActivity.CHANNEL_ID)
                .SetSmallIcon(Resource.Mipmap.appicon)
                .SetContentTitle(title)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManagerCompat.From(MainActivity.Instance);
            notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
        }
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            // The new token is handed to UtilHelper after the base class has handled it.
            UtilHelper.HandleFCMToken(token);
        }
    }
}
