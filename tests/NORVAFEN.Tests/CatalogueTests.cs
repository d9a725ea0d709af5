using System;
using System.IO;
using System.Linq;
using Looper = Android.OS.Looper;
using NORVAFEN.Enums;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // The catalogue, enrollment, the home screen and the static screens.
    [Collection("App")]
    public class CatalogueTests
    {
        /// <summary>
        /// The shared fixture is given by xUnit through the "App" collection, so all tests here use
        /// the same server and phone and must not run in parallel with each other.
        /// </summary>
        readonly AppFixture app;
        public CatalogueTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Hands f to the main looper's Send and returns its value, so page and view state is read
        /// there rather than on the test thread.
        /// </summary>
        static T OnMain<T>(Func<T> f) => Looper.MainLooper.Send(f);

        /// <summary>
        /// Finds the page the user actually sees. It starts from the top modal, or from the main
        /// page when no modal is open. It then steps into a flyout's Detail and a navigation page's
        /// CurrentPage until neither applies. For example, a NavigationPage wrapping a FlyoutPage
        /// whose Detail is a NavigationPage showing HomeDetail returns HomeDetail.
        /// </summary>
        static Page Shown() => OnMain(() =>
        {
            var page = Application.Current.MainPage;
            page = page.Navigation.ModalStack.LastOrDefault() ?? page;
            while (true)
                if (page is FlyoutPage f) page = f.Detail;
                else if (page is NavigationPage n) page = n.CurrentPage;
                else return page;
        });

        void WaitShown<T>() => WaitShown(typeof(T));

        // Back to Home; a loader still showing takes the first back, as on the phone.
        void BackHome()
        {
            // A single back normally returns to Home. If Home hasn't appeared within three
            // seconds, the first back was taken by a loader, so a second back is sent.
            app.Phone.Back();
            if (!app.Phone.WaitFor(() => Shown() is HomeDetail, TimeSpan.FromSeconds(3)))
                app.Phone.Back();
            WaitShown<HomeDetail>();
        }

        void WaitShown(Type page)
        {
            // The type must match exactly, so a subclass of the wanted page does not count.
            // WaitIdle then lets the page's loading settle before the next step.
            Assert.True(app.Phone.WaitFor(() => Shown().GetType() == page, AppFixture.Timeout), "Not shown: " + page.Name + "\n" + app.Phone.Render());
            app.Phone.WaitIdle();
        }

        // Answers an alert with this text and button.
        void Alert(string text, string button = "Ok")
        {
            app.See(text);
            // Answers with the named button, so it can also pick a choice such as "Gallery".
            app.Phone.Answer(button);
        }

        // The n-th (from 1) item of this kind on screen.
        int Nth(string kind, int n = 1) => app.Phone.Screen().Where(i => i.Kind == kind).ElementAt(n - 1).Number;

        string Screen() => app.Phone.Render();

        /// <summary>
        /// Counts items whose rendered text ends with the line. For example, "Label: 120.00" is
        /// matched once for each label showing that sum.
        /// </summary>
        int Count(string line) => app.Phone.Screen().Count(i => i.ToString().EndsWith(line));

        // Signs in and answers Home's microphone warning (MainActivity grants it).
        void SignInHome(string email, string password)
        {
            app.SignInHome(email, password);
            app.See("Incentive Solution");
        }

        [Fact]
        public void LearnMoreShowsTheIntroVideosAsEmbedLinksAndTheFullScreenButtonMovesThePlayer()
        {
            // Logged out on a new install, the catalogue is the first screen.
            app.Fresh();
            app.See("Applied Knowledge");
            app.Phone.Tap("Learn more");
            WaitShown<IntroductryVideos>();
            var page = (IntroductryVideos)Shown();
            // The URLs are read on the main thread from the page's category. Each course must have
            // exactly one video, and the order follows the category's courses.
            var urls = OnMain(() => page.Category.Courses.Select(c => c.Videos.Single().PlayURL).ToList());
            Assert.Equal(new[] { "https://www.youtube.com/embed/NvfBTintro1", "https://videos.example.com/ma/intro.mp4", "https://www.youtube.com/embed/NvfFAintro1" }, urls);
            app.See("Double entry, trial balance and financial statements.");

            var full = page.FindByName<Frame>("FullScreenVideoView");
            // The first button opens the full-screen player. The frame then holds a Grid, and the
            // navigation bar is hidden.
            app.Phone.Tap(Nth("Button"));
            Assert.True(OnMain(() => full.IsVisible && full.Content is Grid && !NavigationPage.GetHasNavigationBar(page)));
            // The WebView moved into the full-screen grid plays the first course's video.
            Assert.Equal(urls[0], OnMain(() => (((Grid)full.Content).Children.OfType<WebView>().Single().Source as UrlWebViewSource)?.Url));
            // The third button closes full screen. This empties the frame and brings back the
            // navigation bar.
            app.Phone.Tap(Nth("Button", 3));
            Assert.True(OnMain(() => !full.IsVisible && full.Content == null && NavigationPage.GetHasNavigationBar(page)));

            app.Phone.Tap("Enroll Now");
            WaitShown<EnrollPage>();
            app.See("SIGN UP FOR ENROLLMENT");
        }

        [Fact]
        public void EnrollLoggedOutSignsUpThenHomeReopensTheEnrollmentAndTheReceiptOnlyRecordsARequest()
        {
            app.Fresh();
            app.See("Applied Knowledge");
            app.Phone.Tap("Enroll Now");
            WaitShown<EnrollPage>();
            // Picking the second option adds a course, which makes the selected-courses section
            // appear.
            app.Phone.Pick(Nth("Picker"), 1);
            app.See("Selected Courses");
            app.Phone.Type("promo", "NOPE");
            app.Phone.Tap("Apply");
            Alert("Invalid promo code");
            app.Phone.Type("promo", "WELCOME10");
            app.Phone.Tap("Apply");
            Alert("Promo applied Successfully!");
            // With the promo applied, the 120.00 course shows 12.00 off and 108.00 to pay.
            var screen = Screen();
            Assert.Contains("Label: 12.00", screen);
            Assert.Contains("Label: 108.00", screen);
            // The percent promo follows the courses: none ticked takes nothing off, the course again its tenth.
            string Sums() => string.Join(" ", new[] { "Amount", "Discount", "Total" }.Select(label =>
                app.Phone.Screen().SkipWhile(i => i.Text != label).ElementAt(1).Text));
            // Unticking the only course drops the amount, the discount and the total to zero. The
            // promo stays applied.
            app.Phone.Tap(Nth("CheckBox"));
            Assert.True(app.Phone.WaitFor(() => Sums() == "0.00 0.00 0.00", AppFixture.Timeout), Screen());
            // Picking again gives 120.00, so the percent discount takes 12.00 and the total is
            // 120.00 − 12.00 = 108.00.
            app.Phone.Pick(Nth("Picker"), 0);
            Assert.True(app.Phone.WaitFor(() => Sums() == "120.00 12.00 108.00", AppFixture.Timeout), Screen());

            app.Phone.Tap("SIGN UP FOR ENROLLMENT");
            app.See("Signup to continue");
            // The email is unique on each run, so Single below finds exactly this user even though
            // the Store lives on across tests.
            var email = "enroll" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            app.Phone.Type("First Name", "Ali");
            app.Phone.Type("Last Name", "Raza");
            app.Phone.Type("Phone", "03001234567");
            app.Phone.Type("Password", "Pass@123");
            app.Phone.Type("Email", email);
            app.Phone.Tap("Sign Up");
            // Home asks for the microphone first; once granted, its next appearance reopens the enrollment.
            Alert("You must grant audio permission to continue");
            // Going to Courses and back lands on the enrollment page again, with the discounted
            // total still 108.00.
            app.Phone.Tap("Courses");
            WaitShown<AllCourses>();
            app.Phone.Back();
            WaitShown<EnrollPage>();
            app.See("108.00");

            app.Phone.Tap("CHECK OUT");
            app.See("Bank Account Detail");
            // Submitting the bank details before a receipt is picked is refused.
            app.Phone.Tap("<f093>");
            Alert("Please upload receipt");
            // The media variable makes the picker return this server file. It is cleared in
            // finally so later pickers get nothing.
            Environment.SetEnvironmentVariable("NORVAFEN_MEDIA_FILE", Path.Combine(Server.Store.FilesDir, "course.png"));
            try
            {
                app.Phone.Tap("Upload Bank Receipt");
                app.Phone.Answer("Gallery");
                app.Phone.WaitIdle();
                app.Phone.Tap("<f093>");
                Alert("Request submitted, Admin will approve it shortly");
            }
            finally { Environment.SetEnvironmentVariable("NORVAFEN_MEDIA_FILE", null); }
            // The request ends with no popup left and Home showing.
            Assert.True(app.Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0 && Shown() is HomeDetail, AppFixture.Timeout), Screen());

            // The server kept an unpaid request for course 1 with the receipt stored and coupon 1
            // attached.
            var user = app.Store.Users.Single(u => u.Email == email);
            var e = app.Store.Enrollments.Single(x => x.StudentId == user.Id);
            Assert.Equal(1, e.CourseId);
            Assert.False(e.Paid);
            Assert.False(string.IsNullOrEmpty(e.Receipt));
            Assert.Equal(1, e.CouponId);
        }

        [Fact]
        public void EnrollLoggedInRefusesAnEmptyCheckOutShowsRequestsAndAddsUpAmountDiscounts()
        {
            // This student already has a request, which the enrollment page shows.
            SignInHome("ayesha@example.com", "Student@123");
            app.Phone.Tap("Courses");
            app.See("Applied Knowledge");
            app.Phone.Tap("Enroll Now");
            WaitShown<EnrollPage>();
            app.See("Enrollment Requested");
            // Checking out with no course ticked is refused.
            app.Phone.Tap("CHECK OUT");
            Alert("Please select at least one course to enroll");

            // BT's price, then the amount and the total.
            app.Phone.Pick(Nth("Picker"), 0);
            // With a course picked, its price, the amount and the total each show 120.00.
            // Unticking leaves only the price at 120.00.
            Assert.True(app.Phone.WaitFor(() => Count("Label: 120.00") == 3, AppFixture.Timeout), Screen());
            app.Phone.Tap(Nth("CheckBox"));
            Assert.True(app.Phone.WaitFor(() => Count("Label: 120.00") == 1, AppFixture.Timeout), Screen());
            app.Phone.Pick(Nth("Picker"), 1);
            Assert.True(app.Phone.WaitFor(() => Count("Label: 120.00") == 3, AppFixture.Timeout), Screen());
            app.Phone.Type("promo", "FLAT25");
            // Without the server the promo lookup fails: one error alert, and the code stays to apply again.
            app.Offline(() =>
            {
                app.Phone.Tap("Apply");
                app.OneErrorAlert();
            });
            app.Phone.Tap("Apply");
            Alert("Promo applied Successfully!");
            var screen = Screen();
            // The flat promo takes 25.00 off 120.00, leaving 95.00. The Apply button is gone once
            // a promo has been applied.
            Assert.Contains("Label: 25.00", screen);
            Assert.Contains("Label: 95.00", screen);
            Assert.DoesNotContain("Apply", screen);
            app.Phone.Tap("<f00d>");
            WaitShown<AllCourses>();
        }

        [Fact]
        public void HomeTilesAndSideMenuOpenTheirPagesAfterTheMicrophoneGrant()
        {
            SignInHome("ayesha@example.com", "Student@123");
            // The grant is revoked on the main thread; the 0 is only there because OnMain needs a
            // value to return. Opening any tile then asks again.
            OnMain(() => { Util.SetHasPermission(Permissions.Microphone, false); return 0; });
            app.Phone.Tap("Our Teachers");
            Alert("You must grant audio permission to continue");
            Assert.True(OnMain(() => Util.GetHasPermission(Permissions.Microphone)));

            // Each Home tile paired with the exact page type it must open, for the student's role.
            var tiles = new (string Tile, Type Page)[]
            {
                ("Courses", typeof(AllCourses)), ("My Courses", typeof(MyPurchasePage)), ("Bundles", typeof(BundlesPage)),
                ("Our Teachers", typeof(TeachersPage)), ("FAQs", typeof(FAQsPage)), ("Contact Us", typeof(ContactPage)),
                ("Why Us", typeof(WhyUsPage)), ("Testimonials", typeof(TestimonialsPage)), ("About Us", typeof(AboutUsPage)),
                ("Chat", typeof(InboxPage)), ("Mark Attendance", typeof(MarkAttendancePage)), ("Shared Lectures", typeof(SharedLecturesPage)),
                ("Complaints", typeof(Complaints)), ("Complaint Policy", typeof(WebViewPage)),
            };
            foreach (var (tile, page) in tiles)
            {
                app.Phone.Tap(tile);
                WaitShown(page);
                BackHome();
            }
            // The student's Home doesn't offer the teacher's tiles.
            Assert.DoesNotContain("Add Student", Screen());

            // The search button shows a Search label. Typing into the entry replaces it, and two
            // taps on the same icon bring the search button back.
            app.Phone.Tap("<f002> Search");
            Assert.Contains("Label: Search", Screen());
            app.Phone.Type(Nth("Entry"), "bt");
            Assert.DoesNotContain("Label: Search", Screen());
            app.Phone.Tap("<f00d>");
            app.Phone.Tap("<f00d>");
            app.See("<f002> Search");

            foreach (var (item, page) in new[] { ("Mark Attendance", typeof(MarkAttendancePage)), ("Contact", typeof(ContactPage)), ("Settings", typeof(Settings)) })
            {
                app.Phone.Tap("Menu");
                app.Phone.Tap(item);
                WaitShown(page);
                // The menu item is pushed onto Home's own navigation stack, which then holds two
                // pages.
                Assert.Equal(2, OnMain(() => Home.Navigation.NavigationStack.Count));
                BackHome();
            }

            // SignIn starts from a new install, so the teacher sees a Home built for that role.
            SignInHome("imran@example.com", "Teacher@123");
            foreach (var (tile, page) in new[] { ("Add Student", typeof(AddStudentPage)), ("Assign Courses", typeof(AssignCoursePage)), ("Enroll Student", typeof(EnrollStudentPage)) })
            {
                app.Phone.Tap(tile);
                WaitShown(page);
                BackHome();
            }
            // The teacher's Home has no attendance tile.
            Assert.DoesNotContain("Mark Attendance", Screen());
        }

        [Fact]
        public void TeachersShowsTheServersTeachersWithPhotoNameAndDescription()
        {
            SignInHome("ayesha@example.com", "Student@123");
            app.Phone.Tap("Our Teachers");
            // Each teacher row joins the server's name and description into one line.
            app.See("Imran Qureshi FCCA, teaches BT, MA and SBR for 9 years");
            app.See("Nadia Farooq ACA, teaches FA and SBL");
            var row = app.Phone.Screen().First(i => i.Kind == "Row");
            // The row's image is read on the main thread from its element tree. There must be
            // exactly one Image, with a URI source.
            var photo = OnMain(() => ((Element)row.Element).Descendants().OfType<Image>().Single().Source as UriImageSource);
            Assert.EndsWith("/files/teacher.png", photo.Uri.ToString());
            // The server out of reach: one error alert, from the main thread.
            BackHome();
            app.Offline(() =>
            {
                app.Phone.Tap("Our Teachers");
                app.OneErrorAlert();
            });
        }

        [Fact]
        public void ContactUsChecksTheFieldsThenTheServerStoresTheMessage()
        {
            SignInHome("ayesha@example.com", "Student@123");
            app.Phone.Tap("Contact Us");
            app.See("Send us a message");
            app.Phone.Tap("Submit");
            // The empty form is refused first, then a malformed email, and only then is the
            // message sent.
            Alert("Please fill all data");
            var message = "Question " + Guid.NewGuid().ToString("N");
            app.Phone.Type("Your Name", "Ali");
            app.Phone.Type("Your Email", "ali-at-example");
            app.Phone.Type("Your Phone", "03001234567");
            // The message field is the fourth entry on the form and is reached by position.
            app.Phone.Type(Nth("Entry", 4), message);
            app.Phone.Tap("Submit");
            Alert("Please enter valid email address");
            app.Phone.Type("Your Email", "ali@example.com");
            app.Phone.Tap("Submit");
            // After success the app returns to Home, and the Store holds one contact with this
            // unique message.
            Alert("Success");
            WaitShown<HomeDetail>();
            var c = app.Store.Contacts.Single(x => x.Message == message);
            Assert.Equal(("Ali", "ali@example.com", "03001234567"), (c.Name, c.Email, c.ContactNo));
        }

        [Fact]
        public void StaticScreensOpenWithTheirTextAndBundlesSortsAndBadgesTheCart()
        {
            SignInHome("ayesha@example.com", "Student@123");
            foreach (var (tile, text) in new[] { ("FAQs", "Questions & Answers"), ("Why Us", "It is a long established fact"), ("Testimonials", "Jordan Placeholder"), ("About Us", "A Remarkable Journey") })
            {
                app.Phone.Tap(tile);
                app.See(text);
                app.Phone.Back();
                WaitShown<HomeDetail>();
            }

            // The cart count lives on a static view model that later tests also see, so it is put
            // back to zero in finally.
            OnMain(() => HomeDetail.cartViewModel.Count = 2);
            try
            {
                app.Phone.Tap("Bundles");
                WaitShown<BundlesPage>();
                // The badge is read from the first item of the activity's toolbar menu. The
                // assertion waits until it shows the count set above.
                var toolbar = (AndroidX.AppCompat.Widget.Toolbar)NORVAFEN.Droid.MainActivity.Instance.FindViewById(NORVAFEN.Droid.Resource.Id.toolbar);
                Assert.True(app.Phone.WaitFor(() => (toolbar.Menu.GetItem(0).Icon as User.Badge.BadgeDrawable)?.Text == "2", AppFixture.Timeout));
            }
            finally { OnMain(() => HomeDetail.cartViewModel.Count = 0); }
            // Choosing Popular relabels the sort button. The first row then opens that bundle.
            app.Phone.Tap("Sort by None");
            app.Phone.Tap("Popular");
            app.See("Sort by Popular");
            app.Phone.Tap(Nth("Row"));
            WaitShown<BundlePage>();
            app.See("Add to Cart");
            app.Phone.Back();
            // From the cart, Confirm leads to payment, and the card option opens the card form.
            app.Phone.Tap("Cart");
            WaitShown<CartPage>();
            app.Phone.Tap("Confirm");
            WaitShown<PaymentPage>();
            app.Phone.Tap("<f429>");
            WaitShown<CardPage>();
            app.See("Card Number");
        }
    }
}
