/*
 * Lazily creates one shared wrapper around the platform Firebase analytics service and logs named
 * events through it.
 */
using NORVAFEN.Interfaces;
using NORVAFEN.Utils;
using Xamarin.Forms;

namespace NORVAFEN.Helpers
{
    public class AnalyticsHelper
    {
        private static AnalyticsHelper _instance;
        IFirebaseAnalyticsService AnalyticsService;

        public static AnalyticsHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AnalyticsHelper();
                }

                return _instance;
            }
        }

        public AnalyticsHelper()
        {
            AnalyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            // This runs once, on the first Instance access. A user Id of 42 is sent as "421", and
            // with no user the id is just "1".
            AnalyticsService.SetUserId(Util.User?.Id + "1");
        }

        public void LogOnPageAppearing(string eventName)
        {
            AnalyticsService?.LogEvent(eventName);
        }
    }
}
