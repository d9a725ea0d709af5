/*
 * Drives teacher tools and pages no menu opens, either signing in as a teacher or starting fresh
 * and pushing pages with app.Open. Num picks an element number from the current screen snapshot
 * with titles skipped, and On unwraps modal, flyout and navigation pages down to the page actually
 * shown. The tests seed students through DefaultApi, act on the phone, then check app.Store for
 * the users and enrollments the app created. Several take the server away with app.Offline and
 * expect one error alert.
 */
using System;
using System.Linq;
using IO.Swagger.Api;
using IO.Swagger.Model;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // A teacher's tools (add student, assign courses, enroll student) and the screens nothing opens
    // (past papers, my orders, the course list).
    [Collection("App")]
    public class TeacherTests
    {
        readonly AppFixture app;
        public TeacherTests(AppFixture app) { this.app = app; }

        // The number of the first element of a kind whose text contains a part, or of the element after it.
        int Num(string kind, string part = "", int after = 0)
        {
            // Titles are dropped before indexing, so after counts only elements that are not
            // titles.
            var items = app.Phone.Screen().Where(i => i.Kind != "Title").ToList();
            var i = items.FindIndex(x => x.Kind == kind && x.Text.Contains(part));
            // A missing element fails the test with the whole rendered screen in the message.
            Assert.True(i >= 0, kind + " " + part + "\n" + app.Phone.Render());
            // after = 1 gives the element that follows the match, e.g. Num("Row", "Management
            // Accounting (MA)", 1) is the element after that course's row; an index past the end
            // throws.
            return items[i + after].Number;
        }

        // Waits for the page shown (under any popup) to be a T.
        bool On<T>() => app.Phone.WaitFor(() =>
        {
            Page page = Application.Current.MainPage;
            // A pushed modal takes the place of the main page.
            page = page.Navigation.ModalStack.LastOrDefault() ?? page;
            // Flyout and navigation pages are unwrapped in turn, a flyout to its Detail and a
            // navigation page to its CurrentPage, until a plain page remains.
            while (page is FlyoutPage || page is NavigationPage)
                page = page is FlyoutPage f ? f.Detail : ((NavigationPage)page).CurrentPage;
            return page is T;
        }, AppFixture.Timeout);

        [Fact]
        public void AddStudentSavesTheStudentShowsHisLoginAndCopiesIt()
        {
            app.SignInHome("imran@example.com", "Teacher@123");
            app.Phone.Tap("Add Student");
            app.See("Financial Accounting (FA)");
            // Save with the form empty is refused with Please fill all data.
            app.Phone.Tap("Save");
            app.See("Please fill all data");
            app.Phone.Answer("Ok");
            app.Phone.Type("First Name", "Zoya");
            app.Phone.Type("Last Name", "Added");
            app.Phone.Type("Email", "zoya.added@example.com");
            app.Phone.Type("Contact Number", "03000000001");
            // The second item of the first picker on screen is chosen, and Add puts it under
            // Selected Courses.
            app.Phone.Pick(Num("Picker"), 2);
            app.Phone.Tap("Add");
            app.See("Selected Courses");
            app.Phone.Tap("Save");
            app.See("- Email address: zoya.added@example.com");
            // The new student is the last user in the store: no key, and an unpaid enrolment in
            // course 3.
            var user = app.Store.Users.Last();
            Assert.Equal(("Zoya", "Added", null), (user.FirstName, user.LastName, user.Key));
            Assert.Contains(app.Store.Enrollments, e => e.StudentId == user.Id && e.CourseId == 3 && !e.Paid);
            // The <f018f> control puts the login text on the clipboard; carriage returns are
            // removed before the lines are matched.
            app.Phone.Tap("<f018f>");
            var copied = Xamarin.Essentials.Clipboard.GetTextAsync().Result.Replace("\r", "");
            // The Player Key line is empty because the new student has no key.
            Assert.Contains("- Password: " + user.Password + "\n- Player Key: \n", copied);
            app.Phone.Tap("Done");
            // Done returns to HomeDetail with no popup left open.
            Assert.True(On<Pages.HomeDetail>(), app.Phone.Render());
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
            // The server out of reach: one error alert, from the main thread.
            app.Offline(() =>
            {
                app.Phone.Tap("Add Student");
                app.OneErrorAlert();
            });
        }

        [Fact]
        public void AssignCoursesEnrollsThePickedStudentInTheTickedCourses()
        {
            // The random suffix makes the surname unique, so the student search narrows to one
            // row.
            var last = "Assign" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Two students, both enrolled in course 2, are added through the API; the second
            // surname shares the suffix, e.g. last = Assign1a2b3c gives Next1a2b3c. Single
            // requires exactly one login back.
            var login = new DefaultApi().DefaultAddStudentAsync(new EnStudent
            {
                FirstName = "Omar", LastName = last, Email = "omar@example.com", ContactNo = "03000000002",
                Courses = new System.Collections.Generic.List<EnSCourse> { new EnSCourse { CourseId = 2, Expiry = DateTime.Now.AddMonths(3) } },
            }).Result.Data.Single();
            Assert.Equal("Success", new DefaultApi().DefaultAddStudentAsync(new EnStudent
            {
                FirstName = "Hana", LastName = "Next" + last.Substring(6), Email = "hana@example.com", ContactNo = "03000000003",
                Courses = new System.Collections.Generic.List<EnSCourse> { new EnSCourse { CourseId = 2, Expiry = DateTime.Now.AddMonths(3) } },
            }).Result.Message);
            app.SignInHome("imran@example.com", "Teacher@123");
            app.Phone.Tap("Assign Courses");
            app.See("Strategic Business Reporting (SBR)");
            // Save before a student is picked is refused with Please select student.
            app.Phone.Tap("Save");
            app.See("Please select student");
            app.Phone.Answer("Ok");
            app.Phone.Tap("Please Select Student");
            // The search is typed in lower case and must still leave exactly one row, the student
            // with the unique surname.
            app.Phone.Type("Search Student", last.ToLower());
            Assert.True(app.Phone.WaitFor(() => app.Phone.Screen().Count(i => i.Kind == "Row") == 1, AppFixture.Timeout), app.Phone.Render());
            app.Phone.Tap("Omar " + last);
            app.See("Omar " + last);
            app.Phone.WaitIdle();
            // No course is ticked before the teacher ticks Management Accounting.
            Assert.DoesNotContain("[x]", app.Phone.Render());
            app.Phone.Check(Num("Row", "Management Accounting (MA)", 1));
            app.Phone.Tap("Save");
            Assert.True(On<Pages.HomeDetail>(), app.Phone.Render());
            // Saving leaves a paid enrolment in course 2 with AssignedBy 10 for the student with
            // this surname.
            Assert.Contains(app.Store.Enrollments, e => e.CourseId == 2 && e.Paid && e.AssignedBy == 10 && app.Store.Users.Single(u => u.Id == e.StudentId).LastName == last);
            // Picked again, the student comes with the assigned course ticked.
            app.Phone.Tap("Assign Courses");
            app.See("Please Select Student");
            app.Phone.WaitIdle();
            app.Phone.Tap("Please Select Student");
            app.Phone.Tap("Omar " + last);
            // Num is evaluated on every poll because the rows change once the student's
            // assignments have loaded.
            Assert.True(app.Phone.WaitFor(() => app.Phone.Screen().Single(i => i.Number == Num("Row", "Management Accounting (MA)", 1)).Text == "[x]", AppFixture.Timeout), app.Phone.Render());
            // Another student picked next comes with his own assignments only.
            app.Phone.Tap("Omar " + last);
            app.Phone.Tap("Hana Next" + last.Substring(6));
            app.See("Hana Next" + last.Substring(6));
            Assert.True(app.Phone.WaitFor(() => !app.Phone.Render().Contains("[x]"), AppFixture.Timeout), app.Phone.Render());
            // With the courses not loaded, Save asks for a student.
            app.Phone.Back();
            Assert.True(On<Pages.HomeDetail>(), app.Phone.Render());
            app.Offline(() =>
            {
                app.Phone.Tap("Assign Courses");
                app.OneErrorAlert();
            });
            app.Phone.Tap("Save");
            // Only the alert's Info title is waited for; its message is not checked.
            Assert.True(app.Phone.WaitFor(() => app.Phone.Screen().Any(i => i.Kind == "Title" && i.Text == "Info"), AppFixture.Timeout), app.Phone.Render());
            app.Phone.Answer("Ok");

            // Signing in with the login the API returned shows the newly assigned course under My
            // Courses.
            app.SignInHome(login.Email, login.Password);
            app.Phone.Tap("My Courses");
            app.See("Management Accounting (MA)");
        }

        [Fact]
        public void PastPapersBrowseFoldersAndOpenAFile()
        {
            // The app starts signed out, and CommonViewPage is pushed directly, opening on the top
            // folder list.
            app.Fresh();
            app.Open(() => new Pages.CommonViewPage());
            app.See("ICAEW Past Papers");
            app.Phone.Tap("ACCA Past Papers");
            app.See("BT March 2024.pdf");
            Assert.DoesNotContain("ICAEW Past Papers", app.Phone.Render());
            // Each folder tap replaces the list with that folder's items only.
            app.Phone.Tap("2023");
            app.See("MA June 2023.pdf");
            Assert.DoesNotContain("BT March 2024.pdf", app.Phone.Render());
            // The <f100> control goes up one level, back to the ACCA folder's items.
            app.Phone.Tap(Num("Tappable", "<f100>"));
            app.See("BT March 2024.pdf");
            app.Phone.Tap("BT March 2024.pdf");
            // A file opens as a WebDocumentViewer modal; tapping <f060> returns to the folder
            // list.
            Assert.True(app.Phone.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is Pages.WebDocumentViewer, AppFixture.Timeout), app.Phone.Render());
            app.Phone.WaitIdle();
            app.Phone.Tap("<f060>");
            app.Phone.Tap(Num("Tappable", "<f100>"));
            app.See("ICAEW Past Papers");
            // Going up lists only the parent folder's items, whatever was opened before.
            app.Phone.Tap("ICAEW Past Papers");
            app.See("Accounting 2024.pdf");
            app.Phone.Tap(Num("Tappable", "<f100>"));
            app.Phone.Tap("ACCA Past Papers");
            app.Phone.Tap("2023");
            app.See("MA June 2023.pdf");
            app.Phone.Tap(Num("Tappable", "<f100>"));
            app.See("BT March 2024.pdf");
            var screen = app.Phone.Render();
            // After the ICAEW visit and moving down and back up, the ACCA file is listed once and
            // nothing from ICAEW remains.
            Assert.Single(screen.Split('\n'), l => l.Contains("BT March 2024.pdf"));
            Assert.DoesNotContain("Accounting 2024.pdf", screen);
        }

        [Fact]
        public void MyOrdersListsTheStudentsOrders()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            // MyOrders is pushed directly for a signed-in student; dates show as day-month-year,
            // e.g. 28-08-2024, next to the course and the amount paid.
            app.Open(() => new Pages.MyOrders());
            app.See("28-08-2024");
            var screen = app.Phone.Render();
            Assert.Contains("01-02-2023", screen);
            Assert.Contains("Strategic Business Leader (SBL)", screen);
            Assert.Contains("Paid 270", screen);
            Assert.DoesNotContain("30-08-2024", screen);
        }

        [Fact]
        public void CoursesPageListsSortsAndEnrolls()
        {
            app.Fresh();
            // Without the server the list fails: one error alert, from the main thread.
            app.Offline(() =>
            {
                // The page opened offline gives one alert; Back removes it before the page is
                // opened again with the server reachable.
                app.Open(() => new Pages.CoursesPage("Courses"));
                app.OneErrorAlert();
            });
            app.Phone.Back();
            app.Open(() => new Pages.CoursesPage("Courses"));
            app.See("Strategic Business Reporting (SBR)");
            Assert.Contains("Title: Courses", app.Phone.Render());
            // Opening the qualification filter and choosing ICAEW 5 changes the sort label to Sort
            // by ICAEW.
            app.Phone.Tap(Num("Tappable", "All Qualifications"));
            app.Phone.Tap(Num("Tappable", "ICAEW 5"));
            Assert.Contains("Tappable: Sort by ICAEW", app.Phone.Render());
            // Enroll Now pushes EnrollPage as a modal, which offers the course in a single picker.
            app.Phone.Tap("Enroll Now");
            Assert.True(app.Phone.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is Pages.EnrollPage, AppFixture.Timeout), app.Phone.Render());
            app.See("SIGN UP FOR ENROLLMENT");
            Assert.Single(app.Phone.Screen(), i => i.Kind == "Picker");   // the one course
        }
    }
}
