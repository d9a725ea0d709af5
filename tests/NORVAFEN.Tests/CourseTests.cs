/*
 * Drives the running app through the shared AppFixture: it taps and types on app.Phone, checks the
 * rendered text, and reads app state such as the stored login, video times and downloaded files on
 * the main looper through OnMain. Several tests first seed the server through the generated
 * DefaultApi client, then look in app.Store to see what the app sent. OpenLesson and app.Open push
 * pages directly, so a test can reach a lesson or course page that the menus would not offer. Log
 * captures what the device prints during an action by redirecting Console.Out for its duration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // My Courses, lessons behind the key check, the lesson tabs, the video player, online classes, shared lectures.
    [Collection("App")]
    public class CourseTests
    {
        /// <summary>
        /// xUnit hands the same collection fixture to every class in the "App" collection, so these
        /// tests share one app and one server store.
        /// </summary>
        readonly AppFixture app;
        public CourseTests(AppFixture app) { this.app = app; }

        [Fact]
        public void MyCoursesListsTheEnrolledCoursesAndALessonOpensWithTheStoredKey()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            Assert.True(string.IsNullOrEmpty(OnMain(() => Util.User.Key)));
            // The institute's key, which no server here issues, stored on the device as EnterKeyPopup stores it.
            OnMain(() => { var login = Util.GetLogin(); login.Key = "institute-key"; Util.SetLogin(login); return 0; });
            // Only enrolled courses are listed: SBL shows, while Management Accounting, which this
            // student has only requested, does not.
            app.Phone.Tap("My Courses");
            app.See("Strategic Business Leader (SBL)");
            Assert.DoesNotContain("Management Accounting", app.Phone.Render());
            // Opening a course lists its lessons and adds an Online Class tab beside them.
            app.Phone.Tap("Business and Technology (BT)");
            app.See("2 Stakeholders");
            Assert.Contains("Tab: Online Class", app.Phone.Render());
            // With the key now in the stored login, the lesson passes the key check and opens
            // CourseTabPage, titled with the course name rather than the lesson name.
            app.Phone.Tap("1 Business organisations");
            Assert.True(app.Phone.WaitFor(() => Current() is CourseTabPage tab && tab.Title == "Business and Technology (BT)", AppFixture.Timeout), app.Phone.Render());
        }

        [Fact]
        public void WithoutAKeyTheLessonAsksForOneAndTheServerRefusesIt()
        {
            app.SignInHome("sara@example.com", "Student@123");
            app.Phone.Tap("My Courses");
            app.See("Financial Accounting (FA)");
            app.Phone.Tap("Financial Accounting (FA)");
            app.See("1 Double entry");
            app.Phone.Tap("1 Double entry");
            app.See("Key Required");
            // Continue with the key field empty does not leave the popup: Key Required is still
            // rendered.
            app.Phone.Tap("Continue");
            app.Phone.WaitIdle();
            Assert.Contains("Key Required", app.Phone.Render());
            // The typed key reaches the server, which refuses it with Invalid key.
            app.Phone.Type("Key", "NVF-TRY-1234");
            app.Phone.Tap("Continue");
            app.See("Invalid key");
            app.Phone.Answer("Ok");
            // Without the server the check fails: one error alert, from the main thread.
            app.Offline(() =>
            {
                app.Phone.Tap("Continue");
                app.OneErrorAlert();
            });
            // Neither the refusal nor the failed request stores a key, and neither opens the
            // lesson tabs.
            Assert.True(string.IsNullOrEmpty(OnMain(() => Util.User.Key)));
            Assert.IsNotType<CourseTabPage>(OnMain(Current));
        }

        [Fact]
        public void ALessonOfAnExpiredOrUnpaidCourseDoesNotOpen()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            app.Phone.Tap("My Courses");
            app.See("Strategic Business Leader (SBL)");
            app.Phone.Tap("Strategic Business Leader (SBL)");
            app.See("1 Leadership");
            // This student's SBL enrolment has expired, so the lesson shows the expiry alert
            // instead of opening.
            app.Phone.Tap("1 Leadership");
            app.See("Your enrolment has been expired! Please contact admin");
            app.Phone.Answer("Ok");
            // Management Accounting is only requested: its lessons, were they listed, say so.
            var requested = new DefaultApi().DefaultGetCoursesAsync(1).Result.Data.First(c => c.Id == 2);
            // The page is built from the course fetched with id 2, so its lessons appear although
            // My Courses would not offer the course.
            app.Open(() => new MainCourseTabPage(requested, true));
            app.See("1 Cost classification");
            app.Phone.Tap("1 Cost classification");
            app.See("You must enroll in course to see detail");
        }

        [Fact]
        public void AVideoOfTheChapterAsksAnIncompleteProfileFirstAndPlaysOnceSaved()
        {
            // A newly signed-up student has an incomplete profile, so the video asks for it before
            // playing.
            var (id, email) = NewStudent();
            var survey = new EnSurveyCourse { Title = "Business and Technology (BT)", AttemptMonth1 = "March 2025", AttemptMonth2 = "June 2025" };
            // The survey course and its two attempt months are stored on the server first, so the
            // profile form can show them (June 2025 is looked for below).
            Assert.Equal("Success", new DefaultApi().DefaultUpdateUserProfileAsync(new EnUser { Id = id, SurveyCourses = new List<EnSurveyCourse> { survey } }).Result.Message);
            app.SignInHome(email, "Student@123");
            OpenLesson(1);
            app.See("Types of organisation and their purpose.");
            app.Phone.Tap("Lecture 1: organisations");
            app.See("Data form for Result analysis service of ACCA");
            app.See("June 2025");
            // Continue with nothing filled in is refused with All fields are required.
            app.Phone.Tap("Continue");
            app.See("All fields are required");
            app.Phone.Answer("Ok");
            app.Phone.Type("Enter First Name", "Zara");
            app.Phone.Type("Enter Last Name", "Iqbal");
            app.Phone.Type("Enter Father's Name", "Javed Iqbal");
            app.Phone.Type("Enter Parent Number", "03009998887");
            // 12AB passes the empty-field check but is rejected further down as an invalid
            // registration number.
            app.Phone.Type("Enter External Reg. Number", "12AB");
            // The element numbers come from this one snapshot of the screen and are used for all
            // three taps.
            var screen = app.Phone.Screen();
            app.Phone.Tap(screen.First(i => i.Kind == "CheckBox").Number);   // the first attempt of the survey course
            app.Phone.Tap(screen.Last(i => i.Kind == "CheckBox").Number);    // Physical
            app.Phone.Tap(screen.First(i => i.Kind == "Radio").Number);      // Agree
            app.Phone.Tap("Continue");
            app.See("Invalid Registration number");
            app.Phone.Answer("Ok");
            // An all-digit number is accepted, the profile is saved and the video page opens as a
            // modal.
            app.Phone.Type("Enter External Reg. Number", "2025001");
            app.Phone.Tap("Continue");
            Assert.True(app.Phone.WaitFor(() => Modal() is VideoPage, AppFixture.Timeout), app.Phone.Render());
            // The server store holds what was typed, with IsPhysical set by the last checkbox, and
            // the signed-in user's name is the first and last name joined.
            var user = app.Store.Users.First(u => u.Id == id);
            Assert.Equal(("Zara", "2025001", true), (user.FirstName, user.ExternalRegno, user.IsPhysical));
            Assert.Equal("Zara Iqbal", OnMain(() => Util.User.Name));
        }

        [Fact]
        public void AttachmentsDownloadAndOpenAgainFromTheirPathAndALinkOpensTheWebPage()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            // Lesson 2 is opened and then left with Back; its page is held in left and kept alive
            // by GC.KeepAlive until the download has finished, so a left page is still in memory
            // while the attachment downloads.
            OpenLesson(2);
            var left = OnMain(Current);   // a lesson left before, not yet collected
            app.Phone.Back();
            OpenLesson(1);
            // Exam Kits and Course Attachments each show their own list before Books is chosen.
            app.Phone.Tap("Exam Kits");
            app.See("BT Exam Kit Questions 1-20");
            app.Phone.Tap("Course Attachments");
            app.See("BT Syllabus and study guide");
            app.Phone.Tap("Books");
            // The attachment is saved in the device's Download folder as notes.pdf and recorded as
            // id:path with a trailing comma, e.g. "1:<DeviceDir>/Download/notes.pdf,".
            var path = Path.Combine(app.DeviceDir, "Download", "notes.pdf");
            var log = Log(() =>
            {
                app.Phone.Tap("BT Study Text Chapter 1");
                Assert.True(app.Phone.WaitFor(() => Util.GetDownloadedFiles() == "1:" + path + ",", AppFixture.Timeout), Util.GetDownloadedFiles());
                app.Phone.WaitIdle();
            });
            // Opening the file prints OPEN with its path, and nothing printed during the download
            // contains EXCEPTION.
            Assert.Contains("OPEN " + path, log);
            Assert.DoesNotContain("EXCEPTION", log);
            GC.KeepAlive(left);
            // A second tap opens the stored file and prints no DOWNLOADED line, so the file is not
            // fetched again.
            log = Log(() => { app.Phone.Tap("BT Study Text Chapter 1"); app.Phone.WaitIdle(); });
            Assert.Contains("OPEN " + path, log);
            Assert.DoesNotContain("DOWNLOADED", log);
            // After a restart the lesson's attachment has no path: the stored one opens, nothing is downloaded again.
            app.Phone.Restart();
            // The restart rebuilds the app from the stored login, so it lands on Home inside a
            // NavigationPage.
            Assert.True(app.Phone.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is Home, AppFixture.Timeout), app.Phone.Render());
            app.Phone.WaitIdle();
            OpenLesson(1);
            app.Phone.Tap("Books");
            log = Log(() => { app.Phone.Tap("BT Study Text Chapter 1"); app.Phone.WaitIdle(); });
            Assert.Contains("OPEN " + path, log);
            Assert.DoesNotContain("DOWNLOADED", log);
            // The record of downloaded files survives the restart unchanged.
            Assert.Equal("1:" + path + ",", OnMain(Util.GetDownloadedFiles));
            // A notes link opens WebViewPage, and no popup is left on the stack.
            app.Phone.Tap("Notes");
            app.Phone.Tap("Chapter 1 online notes");
            Assert.True(app.Phone.WaitFor(() => Current() is WebViewPage web && PopupNavigation.Instance.PopupStack.Count == 0, AppFixture.Timeout), app.Phone.Render());
        }

        [Fact]
        public void ALessonCommentIsStoredByTheServerAndShown()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            OpenLesson(2);
            app.See("Add Comment");
            app.Phone.Tap("Add Comment");
            app.See("Your Comment");
            // Add with an empty comment leaves the Your Comment form open.
            app.Phone.Tap("Add");
            app.Phone.WaitIdle();
            Assert.Contains("Your Comment", app.Phone.Render());
            // A random six-character suffix lets the test find this comment on screen and in the
            // store, and lets the finally block remove it even when an assertion fails.
            var text = "Is stakeholder mapping examinable " + Guid.NewGuid().ToString("N")[..6] + "?";
            try
            {
                app.Phone.Type("Comment", text);
                app.Phone.Tap("Add");
                app.See("Comment Added SuccessFully!");
                // Ok closes the alert (under load the phone may show it a second time) and the comment shows.
                for (var end = DateTime.UtcNow + AppFixture.Timeout; !app.Phone.Render().Contains(text) && DateTime.UtcNow < end; System.Threading.Thread.Sleep(100))
                    if (app.Phone.Render().Contains("Comment Added SuccessFully!"))
                        app.Phone.Answer("Ok");
                app.See(text);
                // The stored comment is tied to lesson 2 and to student 1, the id of the signed-in
                // account.
                Assert.Contains(app.Store.Comments, c => c.LessonId == 2 && c.StdId == 1 && c.Content == text);
            }
            finally
            {
                // Removing it keeps this comment out of the store that the other tests share.
                app.Store.Comments.RemoveAll(c => c.Content == text);
            }
        }

        [Fact]
        public void TheVideoPlaysTheAdvertThenTheLessonWithTheWatermarkAndResumesWhereLeft()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            OpenLesson(1);
            app.Phone.Tap("Lecture 1: organisations");
            // The advert plays first with a Skip button, and the activity switches to sensor
            // orientation while it plays.
            app.See("Skip");
            Assert.Equal(Android.Content.PM.ScreenOrientation.Sensor, OnMain(() => NORVAFEN.Droid.MainActivity.Instance.RequestedOrientation));
            app.See("<f00d>");
            // The student's name, used as the watermark, is not shown during the advert.
            Assert.DoesNotContain("Ayesha Khan", app.Phone.Render());
            // Tapping the <f00d> control moves on to the lesson, which shows the registration
            // number and the student's name.
            app.Phone.Tap("<f00d>");
            app.See("2024001");
            var page = (VideoPage)OnMain(Modal);
            Assert.Contains("Label: Ayesha Khan", app.Phone.Render());
            // PlaceHolderView is the grid that carries the watermark; it must move off its
            // starting offset within the timeout.
            var mark = OnMain(() => page.FindByName<Grid>("PlaceHolderView"));
            Assert.True(app.Phone.WaitFor(() => mark.TranslationX != 0 || mark.TranslationY != 0, AppFixture.Timeout), "the watermark does not move");
            // The first zoom-in makes the player larger than the page it filled.
            var player = page.ViewModel.VPlayer;
            // Tapping <f00e> zooms in and brings up the <f010> control; tapping <f010> then
            // removes it from the screen.
            app.Phone.Tap("<f00e>");
            app.See("<f010>");
            Assert.True(OnMain(() => player.WidthRequest > page.Width && player.HeightRequest > page.Height), OnMain(() => player.WidthRequest + "x" + player.HeightRequest));
            app.Phone.Tap("<f010>");
            app.Phone.WaitIdle();
            Assert.DoesNotContain("<f010>", app.Phone.Render());
            // Back closes the modal, keeps the watch time under video 11 and returns the activity
            // to portrait.
            app.Phone.Back();
            Assert.True(app.Phone.WaitFor(() => Modal() == null, AppFixture.Timeout), app.Phone.Render());
            var watched = OnMain(() => Util.GetVideoTime(11));
            Assert.True(watched > 0, "no watch time kept");
            Assert.Equal(Android.Content.PM.ScreenOrientation.Portrait, OnMain(() => NORVAFEN.Droid.MainActivity.Instance.RequestedOrientation));
            app.Phone.Tap("Lecture 1: organisations");
            // Opening the lecture again gives a new VideoPage whose player starts at or after the
            // kept time.
            Assert.True(app.Phone.WaitFor(() => Modal() is VideoPage again && again != page && again.ViewModel.VPlayer.CurrentTime.TotalSeconds >= watched, AppFixture.Timeout), "did not resume");
        }

        [Fact]
        public void OnlineClassesShowTheirDatesAndOpenTheLinkOrSayItIsMalformed()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            app.Phone.Tap("My Courses");
            app.See("Business and Technology (BT)");
            app.Phone.Tap("Business and Technology (BT)");
            app.See("Online Class");
            app.Phone.Tap("Online Class");
            app.See("Wed 09 Oct 2024");
            // The class date is shown, but the 10:00 - 11:00 time range is not.
            Assert.DoesNotContain("10:00 - 11:00", app.Phone.Render());
            // The Open buttons in screen order: the first class has a valid meeting link, which is
            // handed to the Launcher; the second has a malformed link that gives Invalid meeting
            // link.
            var open = app.Phone.Screen().Where(i => i.Text == "Open").Select(i => i.Number).ToList();
            app.Phone.Tap(open[0]);
            Assert.True(app.Phone.WaitFor(() => Xamarin.Essentials.Launcher.LastUri == "https://zoom.us/j/81234567890", AppFixture.Timeout));
            app.Phone.Tap(open[1]);
            app.See("Invalid meeting link");
        }

        [Fact]
        public void ASharedLectureOpensTheVideoPlayerWithItsVideo()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            // Without the server the list fails: one error alert, from the main thread.
            app.Offline(() =>
            {
                app.Phone.Tap("Shared Lectures");
                app.OneErrorAlert();
            });
            // Back leaves the failed list; opening it again with the server reachable lists the
            // lectures.
            app.Phone.Back();
            app.See("Shared Lectures");
            app.Phone.Tap("Shared Lectures");
            app.See("Lecture 1: costs");
            // The tap goes to the tappable element whose text contains the lecture title.
            app.Phone.Tap(app.Phone.Screen().First(i => i.Kind == "Tappable" && i.Text.Contains("Lecture 1: questions")).Number);
            Assert.True(app.Phone.WaitFor(() => Modal() is VideoPage, AppFixture.Timeout), app.Phone.Render());
            app.See("<f00d>");
            app.Phone.Tap("<f00d>");
            // The player must get past one second so that there is watch time to keep.
            Assert.True(app.Phone.WaitFor(() => ((VideoPage)Modal()).ViewModel.VPlayer.CurrentTime.TotalSeconds >= 1, AppFixture.Timeout));
            app.Phone.Back();
            // Watch time kept under id 12 rather than the lesson video's 11 shows that the player
            // had the shared lecture's video.
            Assert.True(app.Phone.WaitFor(() => Util.GetVideoTime(12) > 0, AppFixture.Timeout), "not the shared video");
        }

        // A new student, signed up through the API (password Student@123): its id and email.
        static (int Id, string Email) NewStudent()
        {
            var email = "student" + Guid.NewGuid().ToString("N")[..8] + "@example.com";
            // Signup returns the new login in Data; its Id is used to seed the profile, and the
            // email is used to sign in.
            var login = new DefaultApi().DefaultSignupAsync(new EnSignup { Email = email, Password = "Student@123", FirstName = "New", LastName = "Student" }).Result.Data.First();
            return (login.Id.Value, email);
        }

        // Opens the lesson's tabs directly, behind the key check (a lesson of course 1).
        void OpenLesson(int lessonId)
        {
            // The lessons are fetched with arguments 1, 1 and picked by id; First throws if no
            // lesson has that id.
            var lesson = new DefaultApi().DefaultGetLessonsAsync(1, 1).Result.Data.First(l => l.Id == lessonId);
            app.Open(() => new CourseTabPage("Business and Technology (BT)", lesson));
            app.See(lesson.Title);
        }

        /// <summary>
        /// Each read goes through Looper.MainLooper.Send, so app state is touched on the main
        /// looper and not on the test thread.
        /// </summary>
        static T OnMain<T>(Func<T> read) => Looper.MainLooper.Send(read);

        /// <summary>
        /// The cast assumes the main page is a NavigationPage and throws otherwise.
        /// </summary>
        static Page Current() => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        /// <summary>
        /// Returns null when no modal is pushed, which the tests use to tell that a modal has
        /// closed.
        /// </summary>
        static Page Modal() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault();

        // What the device prints (downloads, documents opened) while the action runs.
        static string Log(Action action)
        {
            // Console.Out is put back in finally even if the action throws, and the synchronized
            // writer lets prints from several threads go to one buffer one at a time.
            var before = Console.Out;
            var log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            try { action(); }
            finally { Console.SetOut(before); }
            return log.ToString();
        }
    }
}
