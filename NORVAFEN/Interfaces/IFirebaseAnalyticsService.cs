/*
 * Analytics contract: log an event on its own, with one named parameter or with a parameter map,
 * and set the user id.
 */
using System.Collections.Generic;

namespace NORVAFEN.Interfaces
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void SetUserId(string userId);
    }
}
