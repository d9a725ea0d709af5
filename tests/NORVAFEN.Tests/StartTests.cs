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
            app.Fresh();
            app.See("Applied Knowledge");
            var screen = app.Phone.Render();
            Assert.Contains("Title: All Courses", screen);
            Assert.Contains("Strategic Professional", screen);
            Assert.Contains("Business and Technology (BT)", screen);
            Assert.DoesNotContain(screen.Split('\n'), l => l.Trim().EndsWith("Label: ICAEW"));
        }

        [Fact]
        public void StoredLoginStartsOnHome()
        {
            app.SignIn("ayesha@example.com", "Student@123");
            app.Phone.Restart();
            Assert.True(app.Phone.WaitFor(() => ((NavigationPage)Application.Current.MainPage).CurrentPage is Pages.Home, AppFixture.Timeout), app.Phone.Render());
        }
    }
}
