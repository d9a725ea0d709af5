/*
 * Checks how the app starts: signed out on the course list with the server's categories, signed in
 * on a device with Arabic culture, and after a restart with a stored login, each through the
 * shared AppFixture.
 */
using System.Globalization;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // The start: Android creates MainActivity, which loads the app.
    [Collection("App")]
    public class StartTests
    {
        readonly AppFixture app;
        public StartTests(AppFixture app) { this.app = app; }

        [Fact]
        public void LoggedOutStartShowsAllCoursesWithTheServersCategories()
        {
            // Fresh starts the app signed out; it shows the server's categories, and no rendered
            // line ends with an ICAEW label.
            app.Fresh();
            app.See("Applied Knowledge");
            var screen = app.Phone.Render();
            Assert.Contains("Title: All Courses", screen);
            Assert.Contains("Strategic Professional", screen);
            Assert.Contains("Business and Technology (BT)", screen);
            Assert.DoesNotContain(screen.Split('\n'), l => l.Trim().EndsWith("Label: ICAEW"));
            // The server out of reach: one error alert, from the main thread.
            app.Offline(() =>
            {
                app.Fresh();
                app.OneErrorAlert();
            });
        }

        [Fact]
        public void FirstStartOnAnArabicDeviceIsInTheStoredEnglish()
        {
            // Both default cultures are set before signing in so that every thread the app starts
            // sees Arabic; the stored English must still take effect.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("ar");
            try
            {
                app.SignInHome("sara@example.com", "Student@123");
                app.See("Incentive Solution");
                // The language and flow direction are read on the main looper, where the app keeps
                // them.
                Assert.Equal("en", Android.OS.Looper.MainLooper.Send(() => Utils.Util.GetLanguage()));
                Assert.Equal(FlowDirection.LeftToRight, Android.OS.Looper.MainLooper.Send(() => App.LanguageViewModel.Direction));
            }
            finally
            {
                // Other tests run with the machine's culture.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = null;
            }
        }

        [Fact]
        public void StoredLoginStartsOnHome()
        {
            app.SignIn("ayesha@example.com", "Student@123");
            // Restart keeps the stored login, so the app goes straight to Home without signing in
            // again.
            app.Phone.Restart();
            Assert.True(app.Phone.WaitFor(() => ((NavigationPage)Application.Current.MainPage).CurrentPage is Pages.Home, AppFixture.Timeout), app.Phone.Render());
        }
    }
}
