/*
 * Forwards analytics events and the user id to Firebase Analytics. Both shorter LogEvent overloads
 * funnel into the dictionary overload, which copies the parameters into a Bundle of strings. Each
 * call fetches the FirebaseAnalytics instance for the current app context.
 */
using System;
using Firebase.Analytics;
using NORVAFEN.Droid.Helpers;
using NORVAFEN.Interfaces;
using Xamarin.Forms.Internals;
using Android.OS;
using System.Collections.Generic;
using Plugin.CurrentActivity;

namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        public FirebaseAnalyticsService()
        {
        }
        public void LogEvent(string eventId)
        {
            // No parameters means the event is logged with a null bundle.
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // Wraps the single name/value pair in a one-entry dictionary.
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });
        }

        public void SetUserId(string userId)
        {
            FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.AppContext).SetUserId(userId);
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            var firebaseAnalytics = FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.AppContext);

            if (parameters == null)
            {
                firebaseAnalytics.LogEvent(eventId, null);
                return;
            }

            var bundle = new Bundle();

            // Every value is stored as a string, so numeric parameters arrive as text.
            foreach (var param in parameters)
            {
                bundle.PutString(param.Key, param.Value);
            }

            firebaseAnalytics.LogEvent(eventId, bundle);
        }
    }
}
