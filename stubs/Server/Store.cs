// Stand-in for the institute's data store behind its REST backend: seed.json loaded into memory.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public class User
    {
        public int Id; public int? RoleId; public bool KeyActive = true, IsEncrypted; public DateTime? Dob; public bool? IsShare, IsOnline, IsPhysical;
        public string FirstName, LastName, Email, Password, Key, Photo, PhoneNum, FatherName, ParentNo, ExternalRegno, Description;
        public JsonArray SurveyCourses;
        public string Name => (FirstName + " " + LastName).Trim();
    }
    public class Profile : User { public string Image; }
    public class Video { public int Id; public string URL, Title; }
    public class Attachment { public int Id; public int? Type, ContentType; public string Name, ActualName; }
    public class SubCategory { public int Id; public string Name, Description; }
    public class Category { public string Name; public List<SubCategory> SubCategories = new(); }
    public class Course
    {
        public int Id, SubCategoryId, Months; public int? TeacherId; public double? Price; public bool? IsFree; public DateTime? StartDate;
        public string Title, Description, Photo; public List<Video> Videos = new(); public List<Attachment> Attachments = new();
    }
    public class Lesson { public int Id, CourseId; public string Title, ShortDescription; public List<Attachment> Attachments = new(); public List<Video> Videos = new(); }
    public class Enrollment { public int StudentId, CourseId; public bool Paid; public DateTime? Expiry; public int? AssignedBy, CouponId; public string Receipt; }
    public class Comment { public int? Id, LessonId, StdId; public string Content; public DateTime? TimeStamp; }
    public class ForumCategory { public int Id; public string Name; }
    public class Forum { public long? Id; public int? CategoryId, UserId; public string Title, Content; public DateTime? TimeStamp; }
    public class Discussion { public long? Id, ForumId; public int? StudentId; public string Content, DiscussionBy; public DateTime? TimeStamp; }
    public class Complaint { public int? Id, StudentId, Status, Priority; public DateTime? Date; public string Subject, Department, Description, Attachment; }
    public class ComplaintChat { public int Id; public int? ComplaintId; public bool? IsUserreply; public string ChatText; public System.DateTime? DateTime; }
    public class ChatMessage { public int? MessageID, StudentId, TeacherId, SentBy, RoleId, MessageType; public string Message, Attachment, Duration; public DateTime? TimeStamp; }
    public class OnlineClass { public int Id, CourseId; public string Time, Link; public List<string> Dates = new(); }
    public class SharedLecture { public int StudentId, VideoId; }
    public class Order { public int Id, StudentId; public DateTime? Date; public double? Amount, Paid; public List<int> CourseIds = new(); }
    public class PromoCode { public int Id; public string Code; public bool? IsPercent; public double? Value; }
    public class Folder { public int Id; public int? ParentId; public string Name, Type, File; }
    public class Contact { public string ContactNo, Email, Message, Name; }
    public class Attendance { public int? UserId; public DateTime Date; }
    public class CourseRequest { public int? CourseId; }
    public class EnrollRequest { public int? StudentId, CourseId, CouponId; public string Reference; public List<CourseRequest> Courses; }
    public class StudentCourse { public int? CourseId; public DateTime? Expiry; }
    public class NewStudent { public string FirstName, LastName, Email, ContactNo; public List<StudentCourse> Courses; }

    /// <summary>Every answer of the backend: {"Data": ..., "Message": "..."}.</summary>
    public record Res(object Data, string Message);

    public class Store
    {
        public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { PropertyNamingPolicy = null, IncludeFields = true };
        public static readonly string FilesDir = Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), "files");

        public bool IsSecure; public string AttendanceCode, ComplaintPolicy;
        public List<User> Users = new(); public List<Category> Categories = new(); public List<Course> Courses = new(); public List<Lesson> Lessons = new();
        public List<Enrollment> Enrollments = new(); public List<Comment> Comments = new(); public List<ForumCategory> ForumCategories = new();
        public List<Forum> Forums = new(); public List<Discussion> Discussions = new(); public List<Complaint> Complaints = new();
        public List<ComplaintChat> ComplaintChats = new(); public List<ChatMessage> Messages = new(); public List<OnlineClass> OnlineClasses = new();
        public List<SharedLecture> SharedLectures = new(); public List<Order> Orders = new(); public List<PromoCode> PromoCodes = new();
        public List<Folder> Folders = new(); public List<Contact> Contacts = new(); public List<Attendance> Attendances = new();
        public Dictionary<string, (int? UserId, string Token)> FirebaseTokens = new();
        internal readonly SemaphoreSlim Gate = new(1, 1);

        public static Store Load() => JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(Path.GetDirectoryName(FilesDir), "seed.json")), Json);

        static Res Ok(object data = null) => new(data, "Success");
        static Res Msg(string message, object data = null) => new(data, message);
        User UserOf(int? id) => Users.FirstOrDefault(u => u.Id == id);
        bool EmailTaken(string email) => Users.Any(x => string.Equals(x.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));
        static string PhotoOf(User u) => string.IsNullOrEmpty(u?.Photo) ? "default.png" : u.Photo;
        static bool IsTeacher(User u) => u?.RoleId == 2;
        static bool IsStudent(User u) => u != null && (u.RoleId ?? 3) == 3;
        Enrollment EnrollmentOf(int? studentId, int courseId) => Enrollments.FirstOrDefault(e => e.StudentId == studentId && e.CourseId == courseId);

        /// <summary>Saves a base64 upload under files/ and gives its name, or null when it is not base64.</summary>
        static string SaveFile(string base64)
        {
            var bytes = new byte[base64.Length];
            if (!Convert.TryFromBase64String(base64, bytes, out int n)) return null;
            bytes = bytes[..n];
            string ext = n > 4 && bytes[0] == 0x89 && bytes[1] == (byte)'P' ? ".png" : n > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? ".jpg"
                : n > 4 && bytes[0] == (byte)'R' && bytes[1] == (byte)'I' ? ".wav" : n > 4 && bytes[0] == (byte)'%' && bytes[1] == (byte)'P' ? ".pdf" : ".bin";
            string name = Guid.NewGuid().ToString("N") + ext;
            File.WriteAllBytes(Path.Combine(FilesDir, name), bytes);
            return name;
        }

        // ---- users ----
        object LoginOf(User u) => new[] { new { u.Id, u.RoleId, u.Name, u.Email, Photo = PhotoOf(u), u.Key } };

        public Res Login(string email, string password)
        {
            var u = Users.FirstOrDefault(x => string.Equals(x.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
            return u == null || u.Password != password ? Msg("Invalid email or password") : Ok(LoginOf(u));
        }

        public Res Signup(User s)
        {
            if (string.IsNullOrWhiteSpace(s?.Email) || string.IsNullOrEmpty(s.Password)) return Msg("Email and password are required");
            if (EmailTaken(s.Email)) return Msg("Email already exists");
            var u = new User { Id = Users.Max(x => x.Id) + 1, RoleId = 3, Email = s.Email.Trim(), Password = s.Password, FirstName = s.FirstName, LastName = s.LastName, PhoneNum = s.PhoneNum, Photo = "default.png" };
            Users.Add(u);
            return Ok(LoginOf(u));
        }

        public Res GetProfile(int? userId)
        {
            var u = UserOf(userId);
            return u == null ? Msg("User not found") : Ok(new[] { new { u.Id, u.FirstName, u.LastName, u.Email, u.PhoneNum, u.FatherName, u.ParentNo, u.ExternalRegno, u.Dob,
                u.IsShare, u.IsOnline, u.IsPhysical, u.SurveyCourses, Image = PhotoOf(u) } });
        }

        public Res UpdateUserProfile(Profile p)
        {
            var u = UserOf(p?.Id) ?? Users.FirstOrDefault(x => p?.Email != null && string.Equals(x.Email, p.Email, StringComparison.OrdinalIgnoreCase));
            if (u == null) return Msg("User not found");
            u.FirstName = p.FirstName ?? u.FirstName; u.LastName = p.LastName ?? u.LastName; u.PhoneNum = p.PhoneNum ?? u.PhoneNum;
            u.FatherName = p.FatherName ?? u.FatherName; u.ParentNo = p.ParentNo ?? u.ParentNo; u.ExternalRegno = p.ExternalRegno ?? u.ExternalRegno;
            u.Dob = p.Dob ?? u.Dob; u.IsShare = p.IsShare ?? u.IsShare; u.IsOnline = p.IsOnline ?? u.IsOnline; u.IsPhysical = p.IsPhysical ?? u.IsPhysical;
            u.SurveyCourses = p.SurveyCourses ?? u.SurveyCourses;
            if (!string.IsNullOrEmpty(p.Image))
            {
                string name = SaveFile(p.Image);
                if (name == null) return Msg("Invalid image");
                u.Photo = name;
            }
            return Ok();
        }

        public Res UpdatePassword(int? userId, string oldPassword, string newPassword)
        {
            var u = UserOf(userId);
            if (u == null) return Msg("User not found");
            if (u.Password != oldPassword) return Msg("Old password is incorrect");
            if (string.IsNullOrEmpty(newPassword)) return Msg("New password is required");
            u.Password = newPassword;
            return Ok();
        }

        public Res IsStudentActive(int? userId, string key)
        {
            var u = UserOf(userId);
            // a key that the institute did not issue, or has deactivated, is refused as a licence server would
            return u == null || string.IsNullOrEmpty(u.Key) || !u.KeyActive || key != u.Key ? Msg("Key Deactivated") : Ok();
        }

        /// <summary>Lesson access keys are issued by the institute only: every key typed in the app is refused.</summary>
        public Res GetIsValidKey(int? userId, string key) => Msg("Invalid key");

        public Res GetIsEncrypted(int? userId) => new(UserOf(userId)?.IsEncrypted ?? false, "Success");
        public Res Secure() => new(IsSecure, "Success");
        public Res GetComplaintPolicy() => Ok(ComplaintPolicy);

        public Res AddFirebaseToken(int? userId, string deviceId, string token)
        {
            if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(token)) return Msg("Device and token are required");
            FirebaseTokens[deviceId] = (userId, token);
            return Ok();
        }

        public Res DeleteFirebaseToken(string deviceId) => deviceId != null && FirebaseTokens.Remove(deviceId) ? Ok() : Msg("Token not found");

        object Person(User u) => new { u.Id, u.Name, Photo = PhotoOf(u), u.Description, IsSelected = false };
        public Res GetAllTeachers() => Ok(Users.Where(IsTeacher).Select(Person).ToList());
        public Res GetAllStudents() => Ok(Users.Where(IsStudent).Select(Person).ToList());
        public Res GetStudents(int? teacherId) => Ok(Users.Where(u => IsStudent(u) && Enrollments.Any(e => e.StudentId == u.Id
            && Courses.Any(c => c.Id == e.CourseId && c.TeacherId == teacherId))).Select(Person).ToList());

        public Res AddStudent(NewStudent s)
        {
            if (string.IsNullOrWhiteSpace(s?.FirstName) || string.IsNullOrWhiteSpace(s.LastName) || string.IsNullOrWhiteSpace(s.Email)) return Msg("First name, last name and email are required");
            if (EmailTaken(s.Email)) return Msg("Email already exists");
            var bad = s.Courses?.FirstOrDefault(x => !Courses.Any(c => c.Id == x.CourseId));
            if (bad != null) return Msg("Invalid course " + bad.CourseId);
            int id = Users.Max(x => x.Id) + 1;
            string Gen(string chars, int n) => new string(Enumerable.Range(0, n).Select(_ => chars[System.Random.Shared.Next(chars.Length)]).ToArray());
            // the password is made up here; player keys are issued by the institute only, so none is given
            var u = new User { Id = id, RoleId = 3, FirstName = s.FirstName.Trim(), LastName = s.LastName.Trim(), PhoneNum = s.ContactNo, Photo = "default.png",
                Email = s.Email.Trim(), Password = Gen("abcdefghjkmnpqrstuvwxyz23456789", 8) };
            Users.Add(u);
            // The courses chosen on the form are recorded as requests with their expiry; the course's teacher enrolls with SaveAssignCourse.
            foreach (var x in s.Courses ?? new())
                if (EnrollmentOf(id, x.CourseId.Value) == null) Enrollments.Add(new Enrollment { StudentId = id, CourseId = x.CourseId.Value, Expiry = x.Expiry });
            return Ok(new[] { new { u.Email, u.Password } });
        }

        // ---- courses ----
        object CourseView(Course c, int? userId)
        {
            var e = EnrollmentOf(userId, c.Id);
            return new { c.Id, c.Title, c.Description, c.Photo, c.Price, c.Months, c.IsFree, c.StartDate, TeacherName = UserOf(c.TeacherId)?.Name, c.Videos,
                isEnrolled = e?.Paid == true, isExpired = e?.Paid == true && e.Expiry < DateTime.Now, isRequestedEnroll = e != null && !e.Paid };
        }

        public Res GetAllCourses(int? userId) => Ok(Categories.Select(t => new { t.Name, SubCategories = t.SubCategories.Select(s => new { s.Id, s.Name, s.Description, Photo = t.Name,
            Courses = Courses.Where(c => c.SubCategoryId == s.Id).Select(c => CourseView(c, userId)).ToList() }).ToList() }).ToList());
        public Res GetCourses(int? userId) => Ok(Courses.Select(c => CourseView(c, userId)).ToList());
        public Res GetDirectAllCourses() => Ok(Courses.Select(c => CourseView(c, null)).ToList());
        public Res GetEnrollCourses(int? userId) => Ok(Courses.Where(c => EnrollmentOf(userId, c.Id)?.Paid == true).Select(c => CourseView(c, userId)).ToList());
        public Res GetMyCourses(int? teacherId) => Ok(Courses.Where(c => c.TeacherId == teacherId).Select(c => new { c.Id, c.Title, IsSelected = false }).ToList());

        public Res GetLessons(int? courseId, int? userId)
        {
            var c = Courses.FirstOrDefault(x => x.Id == courseId);
            if (c == null) return Msg("Course not found");
            return Ok(Lessons.Where(l => l.CourseId == c.Id).Select(l => new { l.Id, l.Title, l.ShortDescription, l.Attachments, CourseAttachments = c.Attachments }).ToList());
        }

        public Res GetVideoUrl(int? lessonId) => Ok(Lessons.FirstOrDefault(l => l.Id == lessonId)?.Videos ?? new List<Video>());
        public Res GetOnlineClasses(int? courseId) => Ok(OnlineClasses.Where(o => o.CourseId == courseId).Select(o => new { o.Id, o.Time, o.Dates, o.Link }).ToList());

        public Res GetShareLectures(int? userId) => Ok(SharedLectures.Where(s => s.StudentId == userId).Select(s =>
        {
            var l = Lessons.FirstOrDefault(x => x.Videos.Any(v => v.Id == s.VideoId));
            var v = l?.Videos.First(x => x.Id == s.VideoId);
            return new { Lecture = v?.Title, Lesson = l?.Title, Course = Courses.FirstOrDefault(c => c.Id == l?.CourseId)?.Title, VideoUrl = v?.URL, VideoId = (int?)s.VideoId };
        }).Where(x => x.VideoUrl != null).ToList());

        public Res GetMyOrders(int? userId) => Ok(Orders.Where(o => o.StudentId == userId).Select(o => new { o.Id, o.Date, o.Amount, o.Paid,
            Courses = o.CourseIds.Select(id => Courses.FirstOrDefault(c => c.Id == id)?.Title).Where(t => t != null).ToList() }).ToList());

        public Res GetPromoDetail(string code)
        {
            var p = PromoCodes.FirstOrDefault(x => string.Equals(x.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase));
            return p == null ? Msg("Invalid promo code") : Ok(new[] { p });
        }

        // ---- enrollment: a student's request only; the admin (or a test) marks it paid ----
        string Request(int? studentId, int? courseId, string receipt = null, EnrollRequest r = null)
        {
            var c = Courses.FirstOrDefault(x => x.Id == courseId);
            if (!IsStudent(UserOf(studentId))) return "Invalid student";
            if (c == null) return "Invalid course";
            var e = EnrollmentOf(studentId, c.Id);
            if (e?.Paid == true && !(e.Expiry < DateTime.Now)) return "Already enrolled in " + c.Title;
            if (e == null) Enrollments.Add(e = new Enrollment { StudentId = studentId.Value, CourseId = c.Id });
            e.Receipt = receipt ?? e.Receipt; e.CouponId = r?.CouponId ?? e.CouponId;
            return null;
        }

        static string Receipt(EnrollRequest r) => string.IsNullOrEmpty(r.Reference) ? null : SaveFile(r.Reference) ?? "";

        public Res EnrollInCourse(int? studentId, int? courseId) => Msg(Request(studentId, courseId) ?? "Success");

        public Res EnrollInCourse(EnrollRequest r)
        {
            string receipt = Receipt(r);
            if (receipt == "") return Msg("Invalid receipt");
            return Msg(Request(r.StudentId, r.CourseId, receipt, r) ?? "Success");
        }

        public Res EnrollInCourses(EnrollRequest r)
        {
            if (r.Courses == null || r.Courses.Count == 0) return Msg("Error", new[] { "Please select at least one course to enroll" });
            var errors = r.Courses.Select(x => Courses.FirstOrDefault(c => c.Id == x.CourseId)).Select((c, i) => c == null ? "Invalid course " + r.Courses[i].CourseId
                : !IsStudent(UserOf(r.StudentId)) ? "Invalid student" : EnrollmentOf(r.StudentId, c.Id) is { Paid: true } e && !(e.Expiry < DateTime.Now) ? "Already enrolled in " + c.Title : null)
                .Where(x => x != null).Distinct().ToList();
            string receipt = Receipt(r);
            if (receipt == "") errors.Add("Invalid receipt");
            if (errors.Count > 0) return Msg("Error", errors);
            r.Courses.ForEach(x => Request(r.StudentId, x.CourseId, receipt, r));
            return Ok();
        }

        // ---- a teacher's own assignment of their courses: this enrolls ----
        public Res SaveAssignCourse(List<int?> courseIds, int? teacherId, int? studentId)
        {
            if (!IsTeacher(UserOf(teacherId))) return Msg("Invalid teacher");
            if (!IsStudent(UserOf(studentId))) return Msg("Invalid student");
            var mine = Courses.Where(c => c.TeacherId == teacherId).ToList();
            courseIds ??= new();
            if (courseIds.Any(id => !mine.Any(c => c.Id == id))) return Msg("You can only assign your own courses");
            Enrollments.RemoveAll(e => e.StudentId == studentId && e.AssignedBy == teacherId && !courseIds.Contains(e.CourseId));
            foreach (var c in mine.Where(c => courseIds.Contains(c.Id)))
            {
                var e = EnrollmentOf(studentId, c.Id);
                if (e == null) Enrollments.Add(e = new Enrollment { StudentId = studentId.Value, CourseId = c.Id });
                if (e.Paid && !(e.Expiry < DateTime.Now)) continue;
                e.Expiry = !e.Paid && e.Expiry > DateTime.Now ? e.Expiry : DateTime.Today.AddMonths(Math.Max(1, c.Months));
                e.Paid = true; e.AssignedBy = teacherId;
            }
            return Ok();
        }

        public Res GetAssignedCourses(int? teacherId, int? studentId) => Ok(Courses.Where(c => c.TeacherId == teacherId && EnrollmentOf(studentId, c.Id)?.Paid == true)
            .Select(c => new { CourseId = (int?)c.Id, Coursename = c.Title, Amount = c.Price, Month = EnrollmentOf(studentId, c.Id).Expiry?.ToString("MMMM yyyy") }).ToList());

        // ---- comments, forums ----
        public Res GetComments(int? lessonId) => Ok(Comments.Where(c => c.LessonId == lessonId).OrderBy(c => c.TimeStamp)
            .Select(c => new { c.Id, c.LessonId, c.StdId, c.Content, c.TimeStamp, CommentBy = UserOf(c.StdId)?.Name }).ToList());

        public Res AddComments(Comment c)
        {
            if (string.IsNullOrWhiteSpace(c?.Content)) return Msg("Comment is empty");
            if (!Lessons.Any(l => l.Id == c.LessonId)) return Msg("Lesson not found");
            c.Id = (Comments.Max(x => x.Id) ?? 0) + 1; c.TimeStamp ??= DateTime.Now;
            Comments.Add(c);
            return Ok();
        }

        public Res GetForumCategories() => Ok(ForumCategories);
        public Res GetForums() => Ok(Forums.OrderByDescending(f => f.TimeStamp).Select(f => new { f.Id, f.CategoryId, f.Title, f.Content, f.TimeStamp,
            CreatedBy = UserOf(f.UserId)?.Name, Photo = PhotoOf(UserOf(f.UserId)), DiscussionCount = Discussions.Count(d => d.ForumId == f.Id) }).ToList());

        public Res AddNewForum(Forum f, int? userId)
        {
            if (UserOf(userId) == null) return Msg("User not found");
            if (string.IsNullOrWhiteSpace(f?.Title)) return Msg("Title is required");
            f.Id = (Forums.Max(x => x.Id) ?? 0) + 1; f.UserId = userId; f.TimeStamp ??= DateTime.Now;
            Forums.Add(f);
            return Msg(f.Id.ToString());
        }

        public Res GetForumDiscussions(int? forumId)
        {
            var list = Discussions.Where(d => d.ForumId == forumId).OrderBy(d => d.TimeStamp)
                .Select(d => (object)new { d.Id, d.ForumId, d.StudentId, d.Content, DiscussionBy = d.DiscussionBy ?? UserOf(d.StudentId)?.Name, d.TimeStamp }).ToList();
            list.Add(null); // the app drops the last element of this list (ForumsPage), so a null closes it
            return Ok(list);
        }

        public Res AddNewForumDiscussion(Discussion d)
        {
            if (string.IsNullOrWhiteSpace(d?.Content)) return Msg("Discussion is empty");
            if (!Forums.Any(f => f.Id == d.ForumId)) return Msg("Forum not found");
            d.Id = (Discussions.Max(x => x.Id) ?? 0) + 1; d.TimeStamp ??= DateTime.Now; d.DiscussionBy ??= UserOf(d.StudentId)?.Name;
            Discussions.Add(d);
            return Ok();
        }

        // ---- chat ----
        object MessageView(ChatMessage m)
        {
            var st = UserOf(m.StudentId); var te = UserOf(m.TeacherId); bool byStudent = m.SentBy == m.StudentId;
            return new { m.MessageID, m.StudentId, m.TeacherId, m.SentBy, RoleId = byStudent ? 3 : 2, m.MessageType, m.Message, m.Attachment, m.Duration, m.TimeStamp,
                FromName = (byStudent ? st : te)?.Name, ToName = (byStudent ? te : st)?.Name, ToPhoto = PhotoOf(byStudent ? te : st),
                // the app tells the sender by StudentPhoto: set for a student's message only
                StudentPhoto = byStudent ? PhotoOf(st) : null, TeacherPhoto = byStudent ? null : PhotoOf(te) };
        }

        public Res GetMessage(int? messageId)
        {
            var m = Messages.FirstOrDefault(x => x.MessageID == messageId);
            return m == null ? Msg("Message not found") : Ok(new[] { MessageView(m) });
        }

        public Res GetMessageList(int? studentId, int? teacherId) => Ok(new[] { Messages.Where(m => m.StudentId == studentId && m.TeacherId == teacherId)
            .OrderBy(m => m.TimeStamp).ThenBy(m => m.MessageID).Select(MessageView).ToList() });

        public Res GetChatList(int? studentId, int? teacherId)
        {
            bool asStudent = studentId > 0;
            return Ok(Messages.Where(m => asStudent ? m.StudentId == studentId : m.TeacherId == teacherId).GroupBy(m => asStudent ? m.TeacherId : m.StudentId)
                .Select(g => g.OrderBy(m => m.TimeStamp).ThenBy(m => m.MessageID).Last()).OrderByDescending(m => m.TimeStamp).Select(m =>
                {
                    var st = UserOf(m.StudentId); var te = UserOf(m.TeacherId);
                    return new { Name = (asStudent ? te : st)?.Name, m.TeacherId, m.StudentId, TeacherName = te?.Name, StudentName = st?.Name, TeacherPhoto = PhotoOf(te),
                        StudentPhoto = PhotoOf(st), LastMessage = m.Message, m.MessageType, m.Duration, m.TimeStamp, UnreadCount = 0, IsOnline = false };
                }).ToList());
        }

        public Res AddChatMessage(ChatMessage m)
        {
            var st = UserOf(m?.StudentId); var te = UserOf(m?.TeacherId);
            if (!IsStudent(st) || !IsTeacher(te) || m.MessageType is not (1 or 2 or 3)) return Msg("Unable to send Message");
            if (!string.IsNullOrEmpty(m.Attachment) && (m.Attachment = SaveFile(m.Attachment)) == null) return Msg("Unable to send Message");
            if (m.MessageType == 1 && string.IsNullOrWhiteSpace(m.Message) || m.MessageType != 1 && m.Attachment == null) return Msg("Unable to send Message");
            m.SentBy = m.SentBy == te.Id || m.SentBy != st.Id && m.RoleId == 2 ? te.Id : st.Id;
            m.MessageID = (Messages.Max(x => x.MessageID) ?? 0) + 1; m.TimeStamp ??= DateTime.Now;
            Messages.Add(m);
            return Msg(m.Attachment ?? "Success");
        }

        // ---- complaints, contact, attendance ----
        public Res ComplaintsOf(int? userId) => Ok(Complaints.Where(c => c.StudentId == userId).ToList());

        public Res ComplaintSave(Complaint c)
        {
            if (UserOf(c?.StudentId) == null) return Msg("User not found");
            if (string.IsNullOrWhiteSpace(c.Subject) || string.IsNullOrWhiteSpace(c.Description)) return Msg("Subject and description are required");
            if (!string.IsNullOrEmpty(c.Attachment) && (c.Attachment = SaveFile(c.Attachment)) == null) return Msg("Invalid attachment");
            c.Id = (Complaints.Max(x => x.Id) ?? 0) + 1; c.Date ??= DateTime.Now; c.Status ??= 0;
            Complaints.Add(c);
            ComplaintChats.Add(new ComplaintChat { Id = ComplaintChats.Select(x => x.Id).DefaultIfEmpty().Max() + 1, ComplaintId = c.Id, IsUserreply = true, ChatText = c.Description, DateTime = c.Date });
            return Ok();
        }

        public Res GetComplaintChat(int? complaintId) => Ok(ComplaintChats.Where(x => x.ComplaintId == complaintId).OrderBy(x => x.DateTime).ToList());

        public Res ContactUs(Contact c)
        {
            if (string.IsNullOrWhiteSpace(c?.Message)) return Msg("Message is required");
            Contacts.Add(c);
            return Ok();
        }

        public Res UpdateAttendance(int? userId, string qr)
        {
            if (!IsStudent(UserOf(userId))) return Msg("User not found");
            if (qr?.Trim() != AttendanceCode) return Msg("Invalid QR code, this is not today's class code");
            if (!Attendances.Any(a => a.UserId == userId && a.Date == DateTime.Today)) Attendances.Add(new Attendance { UserId = userId, Date = DateTime.Today });
            return Msg("Attendance Updated");
        }

        // ---- past papers ----
        public Res GetFolders() => Ok(Folders.Where(f => f.ParentId == null).Select(f => new { f.Id, f.Name }).ToList());
        public Res FolderDetail(int? id, string baseUrl) => Ok(Folders.Where(f => f.ParentId != null && f.ParentId == id)
            .Select(f => new { f.Id, f.Name, f.Type, FileUrl = f.File == null ? null : baseUrl + "/files/" + f.File }).ToList());
    }
}
