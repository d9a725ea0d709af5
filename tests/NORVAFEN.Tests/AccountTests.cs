/*
 * Drives the app's account flows end to end through the shared AppFixture. Each case taps and
 * types on app.Phone as a user would and waits for the page or stored value it expects. It then
 * checks the server's side in app.Store or through the generated REST client. Page and login reads
 * go through Main, so they happen on the Android main looper that owns the Forms elements. Cases
 * that edit a profile or password first create their own student through DefaultApi, which leaves
 * the seeded accounts that the other cases sign in with unchanged.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Looper = Android.OS.Looper;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Utils;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // Sign in, sign up, the start of Home, log out, language, edit profile and change password.
    [Collection("App")]
    public class AccountTests
    {
        readonly AppFixture app;
        public AccountTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Hands f to the main looper and returns its result, so Forms pages and the stored login
        /// are read on the UI thread rather than the test thread.
        /// </summary>
        T Main<T>(Func<T> f) => Looper.MainLooper.Send(f);
        /// <summary>
        /// The page on top of the app's NavigationPage; the cast throws if MainPage is anything
        /// else, which fails the case.
        /// </summary>
        Page Current => Main(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);

        // A new student signed up through the REST client, as another device would.
        string NewStudent(string password)
        {
            // Eight hex digits of a new Guid make the address new on each call, since the server
            // answers "Email already exists" for a taken one, as the sign-up case checks.
            var email = "acc" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            // Result blocks until the request finishes, and a failed call surfaces as an
            // AggregateException that fails the case; the Assert then demands the server's Success
            // message.
            var result = new DefaultApi().DefaultSignupAsync(new EnSignup { Email = email, Password = password, FirstName = "Test", LastName = "Student", PhoneNum = "03001234567" }).Result;
            Assert.Equal("Success", result.Message);
            return email;
        }

        /// <summary>
        /// Opens Menu, then Settings, waits for the row's label and taps the Tappable item in the
        /// label's grid row; either First throws if nothing matches, failing the case at once.
        /// </summary>
        void OpenSetting(string name)
        {
            app.Phone.Tap("Menu");
            app.Phone.Tap("Settings");
            app.See(name);
            // The row's tap area lies over its label, in the same grid row.
            var label = app.Phone.Screen().First(i => i.Text == name).Element as View;
            app.Phone.Tap(app.Phone.Screen().First(i => i.Kind == "Tappable" && Grid.GetRow((View)i.Element) == Grid.GetRow(label)).Number);
        }

        /// <summary>
        /// Waits for the alert text and answers with the given button; callers pass the button's
        /// exact text, which is OK on some alerts and Ok on others.
        /// </summary>
        void Alert(string message, string button)
        {
            app.See(message);
            app.Phone.Answer(button);
        }

        [Fact]
        public void SignInChecksTheFieldsThenStoresTheLoginAndOpensHome()
        {
            var store = app.Store;
            // A user added straight to the store with no role and IsEncrypted set; an Id one above
            // the highest cannot collide. The checks below expect role 3 in the stored login and a
            // Secure window after sign-in.
            var user = new Server.User { Id = store.Users.Max(u => u.Id) + 1, RoleId = null, IsEncrypted = true, FirstName = "Nora", LastName = "Role", Email = "norole" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.com", Password = "Secret@1" };
            store.Users.Add(user);
            app.Fresh();
            // The token is set before sign-in; the server must later hold it paired with this
            // user's Id.
            app.Phone.NewToken("token-signin");
            app.Phone.Tap("Login");
            app.Phone.Tap("Sign In");
            app.See("Please enter email & password");
            app.Phone.Type("Email", user.Email);
            app.Phone.Type("Password", "wrong");
            app.Phone.Tap("Sign In");
            // A wrong password reaches the server, and its refusal is shown as this alert.
            app.See("Invalid email or password");
            // The server out of reach: one error alert, from the main thread.
            app.Offline(() =>
            {
                app.Phone.Tap("Sign In");
                app.OneErrorAlert();
            });
            // The password Entry is found by its placeholder before the button labelled <f06e> is
            // tapped, which must turn IsPassword off.
            var password = (Entry)app.Phone.Screen().First(i => i.Element is Entry e && e.Placeholder == "Password").Element;
            app.Phone.Tap("<f06e>");
            Assert.False(Main(() => password.IsPassword));
            app.Phone.Type("Password", user.Password);
            app.Phone.Tap("Sign In");
            // WaitFor gives false if Home is not on top within AppFixture.Timeout, which fails the
            // Assert.
            Assert.True(app.Phone.WaitFor(() => ((NavigationPage)Application.Current.MainPage).CurrentPage is Pages.Home, AppFixture.Timeout));
            Assert.Equal(3, Main(() => Util.GetLogin().RoleId));
            Assert.True(app.Phone.WaitFor(() => Droid.MainActivity.Instance.Window.Flags.HasFlag(Android.Views.WindowManagerFlags.Secure), AppFixture.Timeout));
            Assert.True(app.Phone.WaitFor(() => store.FirebaseTokens.Values.Contains((user.Id, "token-signin")), AppFixture.Timeout));
            app.AllowMicrophone();
            app.Phone.Tap("Menu");
            app.See("Nora Role");
            // The user has no Photo, so the menu's image is expected to be the server's
            // default.png.
            Assert.Contains(app.Phone.Screen(), i => i.Kind == "Image" && i.Text.EndsWith("/files/default.png"));
        }

        [Fact]
        public void SignUpChecksTheFormThenStoresTheNewUserAndOpensHome()
        {
            app.Fresh();
            app.See("Signup");
            app.Phone.Tap("Signup");
            app.Phone.Tap("Sign Up");
            app.See("Please input data in all fields");
            app.Phone.Type("First Name", "Hina");
            app.Phone.Type("Last Name", "Aslam");
            // 0300123456 has ten digits and is refused; 03001234567 has eleven and passes. The bad
            // email is typed now yet reported only after the phone passes, so the phone is checked
            // first.
            app.Phone.Type("Phone Number", "0300123456");
            app.Phone.Type("Enter Password", "Secret@1");
            app.Phone.Type("Enter Email", "hina.example.com");
            app.Phone.Tap("Sign Up");
            app.See("Please enter valid mobile number");
            app.Phone.Type("Phone Number", "03001234567");
            app.Phone.Tap("Sign Up");
            app.See("Please enter valid email address");
            app.Phone.Type("Enter Email", "ayesha@example.com");
            app.Phone.Tap("Sign Up");
            app.See("Email already exists");
            // With the server out of reach the same press must raise exactly one error alert.
            app.Offline(() =>
            {
                app.Phone.Tap("Sign Up");
                app.OneErrorAlert();
            });
            var email = "hina" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            app.Phone.Type("Enter Email", email);
            app.Phone.Tap("Sign Up");
            Assert.True(app.Phone.WaitFor(() => Current is Pages.Home, AppFixture.Timeout), app.Phone.Render());
            Assert.Equal(email, Main(() => Util.GetLogin().Email));
            // The store must hold the password as typed and the first and last name joined by a
            // space, Hina and Aslam giving Hina Aslam.
            Assert.Contains(app.Store.Users, u => u.Email == email && u.Password == "Secret@1" && u.Name == "Hina Aslam");
            app.AllowMicrophone();
            app.Phone.Tap("Menu");
            app.See("Hina Aslam");
        }

        [Fact]
        public void HomeFetchesTheProfileAndADeactivatedKeyLogsOut()
        {
            app.SignIn("ayesha@example.com", "Student@123");
            // The stored login gets a stale name; after a restart Home must fetch the profile so
            // that the menu shows the server's Ayesha Khan instead.
            Main(() => { var login = Util.GetLogin(); login.Name = "Old Name"; Util.SetLogin(login); return 0; });
            app.Phone.Restart();
            app.AllowMicrophone();
            app.Phone.Tap("Menu");
            app.See("Ayesha Khan");

            app.Fresh();
            app.Phone.Tap("Login");
            app.Phone.Type("Email", "bilal@example.com");
            app.Phone.Type("Password", "Student@123");
            // Remembered so the wait can tell a new MainPage from the page that was on top at
            // sign-in.
            var signInPage = Current;
            app.Phone.Tap("Sign In");
            Assert.True(app.Phone.WaitFor(() => Util.GetLogin() == null && Current is MainPage && Current != signInPage, AppFixture.Timeout), app.Phone.Render());
        }

        [Fact]
        public void LogoutRemovesTheTokenAndClearsTheLogin()
        {
            app.SignIn("imran@example.com", "Teacher@123");
            app.Phone.NewToken("token-logout");
            // The tuple pairs imran's seeded user Id, 10, with the token.
            Assert.True(app.Phone.WaitFor(() => app.Store.FirebaseTokens.Values.Contains((10, "token-logout")), AppFixture.Timeout));
            app.AllowMicrophone();
            app.Phone.Tap("Menu");
            app.Phone.Tap("Logout");
            Assert.True(app.Phone.WaitFor(() => Current is MainPage && Util.GetLogin() == null, AppFixture.Timeout), app.Phone.Render());
            // Logging out must also delete the token on the server, not only the local login.
            Assert.True(app.Phone.WaitFor(() => !app.Store.FirebaseTokens.Values.Any(t => t.Token == "token-logout"), AppFixture.Timeout));
            // After a restart the app still starts logged out, on the All Courses start page.
            app.Phone.Restart();
            app.See("Applied Knowledge");
            Assert.Contains("Title: All Courses", app.Phone.Render());
        }

        [Fact]
        public void ArabicSetsTheCultureAndRightToLeftAndSurvivesARestart()
        {
            app.SignInHome("sara@example.com", "Student@123");
            // The finally block switches back to English even when an assertion fails, so the
            // language choice does not carry into later cases.
            try
            {
                app.Phone.Tap("Language");
                app.Phone.Tap("Arabic");
                // Text from the Arabic resources must appear, and the stored language, the UI
                // culture and the window's layout direction must all follow.
                app.See("الحل التحفيزي");
                Assert.Equal("ar", Main(() => Util.GetLanguage()));
                Assert.Equal("ar", Main(() => CultureInfo.CurrentUICulture.Name));
                Assert.Equal(Android.Views.LayoutDirection.Rtl, Main(() => Droid.MainActivity.Instance.Window.DecorView.LayoutDirection));
                // The choice is stored, so the Arabic text is back after a restart.
                app.Phone.Restart();
                app.See("الحل التحفيزي");
            }
            finally
            {
                app.Phone.Tap("Language");
                app.Phone.Tap("English");
                // Other tests run with the machine's culture.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = null;
            }
            app.See("Incentive Solution");
            Assert.Equal("en", Main(() => Util.GetLanguage()));
            Assert.Equal(Android.Views.LayoutDirection.Ltr, Main(() => Droid.MainActivity.Instance.Window.DecorView.LayoutDirection));
        }

        [Fact]
        public void EditProfileChecksTheFieldsAndSendsTheResizedPhoto()
        {
            var email = NewStudent("Secret@1");
            app.SignInHome(email, "Secret@1");
            OpenSetting("Edit Profile");
            app.See("Student");
            // An empty first name gives the fill-all alert.
            app.Phone.Type("First Name", "");
            app.Phone.Tap("Update");
            Alert("Please fill all data", "OK");
            app.Phone.Type("First Name", "Rida");
            // 0300123 has seven digits and is refused; 03007654321 has eleven and is taken.
            app.Phone.Type("Phone Number", "0300123");
            app.Phone.Tap("Update");
            Alert("Please enter correct number", "OK");
            app.Phone.Type("Phone Number", "03007654321");
            // The profile view model sits behind the first Entry; its Base64 is set once the
            // picked photo has been read.
            var vm = Main(() => (ViewModels.ProfileVM)((Entry)app.Phone.Screen().First(i => i.Element is Entry).Element).BindingContext);
            // The variable is expected to name the file the gallery pick returns; clearing it in
            // finally leaves later picks unaffected.
            Environment.SetEnvironmentVariable("NORVAFEN_MEDIA_FILE", Path.Combine(Server.Store.FilesDir, "teacher.png"));
            try
            {
                app.Phone.Tap("<f030>");
                app.Phone.Answer("Gallery");
                Assert.True(app.Phone.WaitFor(() => vm.Base64 != null, AppFixture.Timeout));
            }
            finally { Environment.SetEnvironmentVariable("NORVAFEN_MEDIA_FILE", null); }
            app.Phone.Tap("Update");
            Alert("Success", "Ok");
            var user = app.Store.Users.Single(u => u.Email == email);
            Assert.Equal(("Rida Student", "03007654321"), (user.Name, user.PhoneNum));
            // The saved photo is a JPEG of 500 by 500, whatever the source teacher.png measures.
            Assert.EndsWith(".jpg", user.Photo);
            using (var photo = SkiaSharp.SKBitmap.Decode(Path.Combine(Server.Store.FilesDir, user.Photo)))
                Assert.Equal((500, 500), (photo.Width, photo.Height));
            // After Success the edit page is expected to close, leaving Settings last on Home's
            // navigation stack.
            Assert.True(app.Phone.WaitFor(() => Pages.Home.Navigation.NavigationStack.LastOrDefault() is Pages.Settings, AppFixture.Timeout), app.Phone.Render());
            app.Phone.Back();
            app.Phone.Tap("Menu");
            app.See("Rida Student");
        }

        [Fact]
        public void ChangePasswordChecksTheFieldsAndTheOldPassword()
        {
            var email = NewStudent("Secret@1");
            app.SignInHome(email, "Secret@1");
            OpenSetting("Change Password");
            // The checks come in this order: empty fields, mismatched entries, fewer than six
            // characters (abc has three), then a wrong old password.
            app.Phone.Tap("Update");
            Alert("Please fill all fields", "Ok");
            app.Phone.Type("old password", "Secret@1");
            app.Phone.Type("new password", "Newpass1");
            app.Phone.Type("re-enter", "Newpass2");
            app.Phone.Tap("Update");
            Alert("Password do not match", "Ok");
            app.Phone.Type("new password", "abc");
            app.Phone.Type("re-enter", "abc");
            app.Phone.Tap("Update");
            Alert("Please enter minimum 6 character password", "Ok");
            app.Phone.Type("old password", "Wrong@1");
            app.Phone.Type("new password", "Newpass1");
            app.Phone.Type("re-enter", "Newpass1");
            app.Phone.Tap("Update");
            Alert("Old password is incorrect", "Ok");
            app.Phone.Type("old password", "Secret@1");
            app.Phone.Tap("Update");
            Alert("Success", "Ok");
            // The old password no longer works through the REST client, and the new one signs in.
            Assert.Equal("Invalid email or password", new DefaultApi().DefaultLoginAsync(email, "Secret@1").Result.Message);
            app.SignIn(email, "Newpass1");
        }
    }
}
