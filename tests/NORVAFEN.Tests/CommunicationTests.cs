using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // Chat, complaints, complaint policy, forums and attendance, driven through the app as a user does.
    [Collection("App")]
    public class CommunicationTests
    {
        /// <summary>
        /// The environment variable the app's media picker reads. When it is null, no file is
        /// picked.
        /// </summary>
        const string Media = "NORVAFEN_MEDIA_FILE";
        readonly AppFixture app;
        public CommunicationTests(AppFixture app) { this.app = app; }

        // Taps a Home tile (the microphone was allowed at sign-in).
        void OpenTile(string tile, string title)
        {
            app.See(tile);
            app.Phone.Tap(tile);
            SeeTitle(title);
            app.Phone.WaitIdle();
        }

        /// <summary>
        /// Takes the first Title item on screen. First throws if the screen has none.
        /// </summary>
        Launcher.Item TitleItem() => app.Phone.Screen().First(i => i.Kind == "Title");

        void SeeTitle(string title)
        {
            // Polls the title every 100 ms until it matches. After the fixture's timeout it fails
            // and shows the rendered screen.
            var end = System.DateTime.UtcNow + AppFixture.Timeout;
            while (TitleItem().Text != title)
            {
                Assert.True(System.DateTime.UtcNow < end, "Not shown: " + title + "\n" + app.Phone.Render());
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Waits for the text, answers Ok, and lets the app settle before the next step.
        /// </summary>
        void Alert(string text)
        {
            app.See(text);
            app.Phone.Answer("Ok");
            app.Phone.WaitIdle();
        }

        /// <summary>
        /// A picture kept in the server's files folder, handed to the picker as the chosen media.
        /// </summary>
        static string Picture => System.IO.Path.Combine(Server.Store.FilesDir, "course.png");

        [Fact]
        public void TeacherInboxListsAndUpdatesChatsAndAddInChatSearchesStudentsAndOpensChat()
        {
            app.SignInHome("imran@example.com", "Teacher@123");
            OpenTile("Chat", "Chat");
            app.See("Ayesha Khan");
            // The search filters the inbox rows, and clearing it brings them back.
            app.Phone.Type("Search", "zzz");
            Assert.DoesNotContain("Ayesha Khan", app.Phone.Render());
            app.Phone.Type("Search", "");
            app.See("Ayesha Khan");
            // The message count is recorded so the message added below can be removed again.
            int before = app.Store.Messages.Count;
            // A text message from student 1 to teacher 10 is added on the server. The push then
            // refers to the student by ReferenceID and to the new message by SubReferenceID.
            app.Store.AddChatMessage(new Server.ChatMessage { StudentId = 1, TeacherId = 10, SentBy = 1, RoleId = 3, MessageType = 1, Message = "Student asks again" });
            app.Phone.Push(new Dictionary<string, string> { ["title"] = "Ayesha", ["body"] = "Student asks again", ["ReferenceID"] = "1", ["NotificationType"] = "1", ["SubReferenceID"] = app.Store.Messages.Last().MessageID.ToString() });
            // The inbox row for that student now shows the pushed message as its latest.
            app.See("Ayesha Khan Student asks again");
            app.Phone.Type("Search", "zzz");
            Assert.DoesNotContain("Ayesha Khan", app.Phone.Render());
            // The added message is removed from the Store. The app has already shown it.
            app.Store.Messages.RemoveRange(before, app.Store.Messages.Count - before);
            app.Phone.Tap("<f067>");
            SeeTitle("Students");
            app.See("Bilal Ahmed");
            // The student list search matches names case-insensitively, so "SAR" keeps only the
            // matching student.
            app.Phone.Type("Search", "SAR");
            var screen = app.Phone.Render();
            Assert.Contains("Sara Malik", screen);
            Assert.DoesNotContain("Bilal Ahmed", screen);
            app.Phone.Tap("Sara Malik");
            SeeTitle("Sara Malik");
        }

        [Fact]
        public void InboxAndComplaintsTellOnceThatTheServerCantBeReached()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            // With the server unreachable, opening the inbox shows one error alert. The page still
            // opens afterwards.
            app.Offline(() =>
            {
                app.Phone.Tap("Chat");
                app.OneErrorAlert();
            });
            SeeTitle("Chat");
            app.Phone.Back();
            SeeTitle("Home");
            app.Offline(() =>
            {
                app.Phone.Tap("Complaints");
                app.OneErrorAlert();
            });
            SeeTitle("Complaints");
        }

        [Fact]
        public void ChatSendsTextPictureAndVoiceButNotAnEmptyText()
        {
            int before = app.Store.Messages.Count;
            // The chat view model is kept so finally can unsubscribe it from the microphone grant
            // message.
            ViewModels.ChatVM chat = null;
            try
            {
                app.SignInHome("ayesha@example.com", "Student@123");
                OpenTile("Chat", "Chat");
                app.Phone.Tap("Imran Qureshi");
                app.See("Yes, chapters 1 to 4.");
                // The chat page is the element behind the title item, and its view model is taken
                // from there.
                chat = ((Pages.ChatPage)TitleItem().Element).ViewModel;
                // Sending an empty text is refused, and nothing reaches the server.
                app.Phone.Tap("<f1d8>");
                Alert("Unable to send Message");
                Assert.Equal(before, app.Store.Messages.Count);

                app.Phone.Type("Message", "Hello from the test");
                app.Phone.Tap("<f1d8>");
                app.See("Hello from the test");
                // SentBy 1 is the signed-in student, so the text was stored as sent by them.
                Assert.True(app.Phone.WaitFor(() => app.Store.Messages.Any(m => m.Message == "Hello from the test" && m.SentBy == 1), AppFixture.Timeout));

                System.Environment.SetEnvironmentVariable(Media, Picture);
                app.Phone.Tap("<f302>");
                app.See("Add a caption");
                app.Phone.Type("Add a caption", "Test picture");
                app.Phone.Tap("<f1d8>");
                app.See("Test picture");
                var sent = app.Store.Messages.Last();
                // The picture message is stored as type 3. Its attachment name is shown in the
                // chat, and tapping it opens the image viewer as a modal.
                Assert.Equal(3, sent.MessageType);
                app.See(sent.Attachment);
                app.Phone.Tap(sent.Attachment);
                Assert.True(app.Phone.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is Pages.ImageViewPage, AppFixture.Timeout));
                app.Phone.Back();

                // The microphone icon starts and stops a recording. About 1.2 s of recording is
                // stored as a type 2 voice message lasting "00:01".
                app.Phone.Tap("<f3c9>");
                app.See("Your audio is being recorded...");
                System.Threading.Thread.Sleep(1200);
                app.Phone.Tap("<f3c9>");
                Assert.True(app.Phone.WaitFor(() => app.Store.Messages.Last().MessageType == 2, AppFixture.Timeout), app.Phone.Render());
                app.See("00:01");
                Assert.Equal("00:01", app.Store.Messages.Last().Duration);
            }
            finally
            {
                // A killed app drops this chat; here it lives on, so a later test's microphone grant must not reach it.
                if (chat != null)
                    MessagingCenter.Unsubscribe<string, NORVAFEN.Permissions>(chat, "PermissionGranted");
                System.Environment.SetEnvironmentVariable(Media, null);
                // Every message added by this test is removed, whether it passed or failed.
                app.Store.Messages.RemoveRange(before, app.Store.Messages.Count - before);
            }
        }

        [Fact]
        public void PushUpdatesTheOpenChatOrInboxAndItsNotificationOpensTheChat()
        {
            int before = app.Store.Messages.Count;
            try
            {
                app.SignInHome("ayesha@example.com", "Student@123");
                OpenTile("Chat", "Chat");
                app.Phone.Tap("Imran Qureshi");
                app.See("Yes, chapters 1 to 4.");
                // The picture viewer, shown over the chat and closed, leaves the chat open to pushes.
                app.Phone.Tap("course.png");
                // The viewer must be the top modal before back closes it.
                Assert.True(app.Phone.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is Pages.ImageViewPage, AppFixture.Timeout));
                app.Phone.Back();
                SeeTitle("Imran Qureshi");
                // A message from teacher 10 to the student is added and pushed with ReferenceID
                // 10. The open chat with that teacher shows it.
                app.Store.AddChatMessage(new Server.ChatMessage { StudentId = 1, TeacherId = 10, SentBy = 10, RoleId = 2, MessageType = 1, Message = "Pushed one" });
                app.Phone.Push(new Dictionary<string, string> { ["title"] = "Imran", ["body"] = "Pushed one", ["ReferenceID"] = "10", ["NotificationType"] = "1", ["SubReferenceID"] = app.Store.Messages.Last().MessageID.ToString() });
                app.See("Pushed one");

                // Back in the inbox, a second push updates that teacher's row.
                app.Phone.Back();
                SeeTitle("Chat");
                app.Store.AddChatMessage(new Server.ChatMessage { StudentId = 1, TeacherId = 10, SentBy = 10, RoleId = 2, MessageType = 1, Message = "Pushed two" });
                app.Phone.Push(new Dictionary<string, string> { ["title"] = "Imran", ["body"] = "Pushed two", ["ReferenceID"] = "10", ["NotificationType"] = "1", ["SubReferenceID"] = app.Store.Messages.Last().MessageID.ToString() });
                app.See("Imran Qureshi Pushed two");

                app.Phone.Back();
                SeeTitle("Home");
                // From Home, tapping the notification opens a chat page, which carries its type
                // name as its title here.
                app.Phone.TapNotification();
                SeeTitle("ChatPage");
                app.See("Pushed two");
            }
            finally
            {
                app.Store.Messages.RemoveRange(before, app.Store.Messages.Count - before);
            }
        }

        [Fact]
        public void ComplaintIsCheckedSavedWithAttachmentListedAndOpensItsChat()
        {
            // Both counts are recorded so finally can drop the complaint and its chat.
            int complaints = app.Store.Complaints.Count, chats = app.Store.ComplaintChats.Count;
            try
            {
                app.SignInHome("ayesha@example.com", "Student@123");
                OpenTile("Complaints", "Complaints");
                app.See("Lecture 2 audio");
                // The form is opened by the last button on the complaints list.
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Button").Number);
                SeeTitle("Add Complaint");
                app.Phone.Tap("Save");
                // Save checks the subject, department, priority and description in that order,
                // each with its own alert.
                Alert("Please enter complaint subject");
                app.Phone.Type("Enter complaint subject", "Projector broken");
                app.Phone.Tap("Save");
                Alert("Please select department");
                // The department and priority pickers are reached by their fixed item numbers on
                // this form.
                app.Phone.Pick(4, 1);
                app.Phone.Tap("Save");
                Alert("Please select priority");
                app.Phone.Pick(7, 2);
                app.Phone.Tap("Save");
                Alert("Please enter description");
                app.Phone.Type("Enter complaint description", "The projector flickers.");
                System.Environment.SetEnvironmentVariable(Media, Picture);
                app.Phone.Tap("Upload Attachment");
                app.See("Gallery");
                app.Phone.Answer("Gallery");
                // The chosen file's path appears on the form before Save.
                app.See(Picture);
                app.Phone.WaitIdle();
                app.Phone.Tap("Save");
                Alert("Complaint added successfully!");
                app.See("Projector broken Department:  Teacher Priority:  High");
                // The new complaint is listed first, with its department and priority. The Store
                // kept its attachment.
                Assert.StartsWith("Projector broken", app.Phone.Screen().First(i => i.Kind == "Row").Text);
                Assert.NotNull(app.Store.Complaints.Last().Attachment);
                // Tapping the complaint opens its chat, which starts with the description.
                app.Phone.Tap("Projector broken");
                app.See("The projector flickers.");
            }
            finally
            {
                System.Environment.SetEnvironmentVariable(Media, null);
                app.Store.Complaints.RemoveRange(complaints, app.Store.Complaints.Count - complaints);
                app.Store.ComplaintChats.RemoveRange(chats, app.Store.ComplaintChats.Count - chats);
            }
        }

        [Fact]
        public void ComplaintPolicyShowsTheServersHtmlAndALinkOpensExternally()
        {
            app.SignInHome("ayesha@example.com", "Student@123");
            OpenTile("Complaint Policy", "Selmerix Complaint Policy");
            // The policy page shows the text of the HTML the server returned.
            app.See("Every complaint is acknowledged within 2 working days.");

            // Opened directly, a web view page for any address shows that address.
            app.Open(() => new Pages.WebViewPage("https://example.com/notes"));
            app.See("https://example.com/notes");
            // The last toolbar item hands the address to the external browser, and Browser.LastUri
            // records it.
            app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Toolbar").Number);
            Assert.Equal("https://example.com/notes", Xamarin.Essentials.Browser.LastUri);
        }

        [Fact]
        public void ForumsListAddAForumAndADiscussion()
        {
            // Both counts are recorded so finally can remove the added forum and discussion.
            int forums = app.Store.Forums.Count, discussions = app.Store.Discussions.Count;
            try
            {
                app.SignInHome("ayesha@example.com", "Student@123");
                app.Open(() => new Pages.ForumPage());
                app.See("How do you plan for BT?");
                // The last tappable item opens the add-forum form.
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Tappable").Number);
                app.See("Category");
                app.Phone.Type(app.Phone.Screen().First(i => i.Kind == "Entry").Number, "Mock exam swap");
                // Saving with only the title filled is refused.
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Tappable").Number);
                Alert("Please fill all data");
                app.Phone.Type(app.Phone.Screen().Where(i => i.Kind == "Entry").ElementAt(1).Number, "Who has a spare mock?");
                // The second category is stored as CategoryId 2.
                app.Phone.Pick(app.Phone.Screen().First(i => i.Kind == "Picker").Number, 1);
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Tappable").Number);
                Alert("New forum added successfully!");
                app.See("Mock exam swap");
                Assert.Equal(2, app.Store.Forums.Last().CategoryId);

                app.Phone.Tap("How do you plan for BT?");
                SeeTitle("How do you plan for BT?");
                app.See("Two chapters a week");
                // The last tappable item on a forum's page opens the comment form. The same
                // position then submits the comment.
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Tappable").Number);
                app.See("Your Comment");
                app.Phone.Type("Comment", "Sunday mocks work for me too.");
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Tappable").Number);
                Alert("Comment Added SuccessFully!");
                app.See("Sunday mocks work for me too.");
                Assert.Equal("Sunday mocks work for me too.", app.Store.Discussions.Last().Content);
            }
            finally
            {
                app.Store.Forums.RemoveRange(forums, app.Store.Forums.Count - forums);
                app.Store.Discussions.RemoveRange(discussions, app.Store.Discussions.Count - discussions);
            }
        }

        [Fact]
        public void AForumAddedAfterTheListFailedToLoadLeadsBackToTheList()
        {
            int forums = app.Store.Forums.Count;
            try
            {
                app.SignInHome("ayesha@example.com", "Student@123");
                // The forum list fails to load with the server unreachable, and shows one error
                // alert.
                app.Offline(() =>
                {
                    app.Open(() => new Pages.ForumPage());
                    app.OneErrorAlert();
                });
                // With the server back, adding a forum returns to a list loaded with both the
                // existing and the new forum.
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Tappable").Number);
                app.See("Category");
                app.Phone.Type(app.Phone.Screen().First(i => i.Kind == "Entry").Number, "Mock exam swap");
                app.Phone.Type(app.Phone.Screen().Where(i => i.Kind == "Entry").ElementAt(1).Number, "Who has a spare mock?");
                app.Phone.Pick(app.Phone.Screen().First(i => i.Kind == "Picker").Number, 1);
                app.Phone.Tap(app.Phone.Screen().Last(i => i.Kind == "Tappable").Number);
                Alert("New forum added successfully!");
                app.See("How do you plan for BT?");
                app.See("Mock exam swap");
            }
            finally
            {
                app.Store.Forums.RemoveRange(forums, app.Store.Forums.Count - forums);
            }
        }

        [Fact]
        public void AttendanceRefusesAnEmptyAndAWrongScanAndMarksTheDaysCode()
        {
            int attendances = app.Store.Attendances.Count;
            try
            {
                app.SignInHome("ayesha@example.com", "Student@123");
                OpenTile("Mark Attendance", "Mark Attendance");
                // An empty scan and a code for another class are both refused, and no attendance
                // is stored for either.
                app.Phone.Scan("");
                Alert("Empty result");
                app.Phone.Scan("NVF-CLASS-0000");
                Alert("Invalid QR code, this is not today's class code");
                Assert.Equal(attendances, app.Store.Attendances.Count);
                // The day's code marks attendance and returns to Home. The Store then holds a
                // record for user 1 dated today.
                app.Phone.Scan("NVF-CLASS-4471");
                Alert("Attendance marked successfully!");
                SeeTitle("Home");
                Assert.Contains(app.Store.Attendances, a => a.UserId == 1 && a.Date == System.DateTime.Today);
            }
            finally
            {
                app.Store.Attendances.RemoveRange(attendances, app.Store.Attendances.Count - attendances);
            }
        }
    }
}
