// Stand-in for the institute's REST backend: the routes /api/Default/Xxx that IO.Swagger.Api.DefaultApi calls, and its files under /files/.
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;

namespace Server
{
    public static class ServerHost
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Services.ConfigureHttpJsonOptions(o => { o.SerializerOptions.PropertyNamingPolicy = null; o.SerializerOptions.IncludeFields = true; });
            builder.Services.AddSingleton(Store.Load());
            var app = builder.Build();

            var store = app.Services.GetRequiredService<Store>();
            app.Use(async (ctx, next) => { await store.Gate.WaitAsync(); try { await next(); } finally { store.Gate.Release(); } });
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Store.FilesDir), RequestPath = "/files", ServeUnknownFileTypes = true });

            // scalar arguments come in the query string (GET); a model or list argument is the JSON body of a POST
            void Get(string name, Delegate handler) => app.MapGet("/api/Default/" + name, handler);
            void Post(string name, Delegate handler) => app.MapPost("/api/Default/" + name, handler);

            Get("Login", (Store s, string email, string password) => s.Login(email, password));
            Post("Signup", (Store s, [FromBody] User body) => s.Signup(body));
            Get("GetProfile", (Store s, int? userId) => s.GetProfile(userId));
            Post("UpdateUserProfile", (Store s, [FromBody] Profile body) => s.UpdateUserProfile(body));
            Get("UpdatePassword", (Store s, int? userId, string oldPassword, string newPassword) => s.UpdatePassword(userId, oldPassword, newPassword));
            Get("IsStudentActive", (Store s, int? userId, string key) => s.IsStudentActive(userId, key));
            Get("GetIsValidKey", (Store s, int? userId, string key) => s.GetIsValidKey(userId, key));
            Get("GetIsEncrypted", (Store s, int? userId) => s.GetIsEncrypted(userId));
            Get("IsSecure", (Store s) => s.Secure());
            Get("GetComplaintPolicy", (Store s) => s.GetComplaintPolicy());
            Get("AddFirebaseToken", (Store s, int? userId, string deviceId, string token) => s.AddFirebaseToken(userId, deviceId, token));
            Get("DeleteFirebaseToken", (Store s, string deviceId) => s.DeleteFirebaseToken(deviceId));
            Get("GetAllTeachers", (Store s) => s.GetAllTeachers());
            Get("GetAllStudents", (Store s) => s.GetAllStudents());
            Get("GetStudents", (Store s, int? teacherId) => s.GetStudents(teacherId));
            Post("AddStudent", (Store s, [FromBody] NewStudent body) => s.AddStudent(body));

            Get("GetAllCourses", (Store s, int? userId) => s.GetAllCourses(userId));
            Get("GetCourses", (Store s, int? userId) => s.GetCourses(userId));
            Get("GetDirectAllCourses", (Store s) => s.GetDirectAllCourses());
            Get("GetEnrollCourses", (Store s, int? userId) => s.GetEnrollCourses(userId));
            Get("GetMyCourses", (Store s, int? teacherId) => s.GetMyCourses(teacherId));
            Get("GetLessons", (Store s, int? courseId, int? userId) => s.GetLessons(courseId, userId));
            Get("GetVideoUrl", (Store s, int? lessonId) => s.GetVideoUrl(lessonId));
            Get("GetOnlineClasses", (Store s, int? courseId) => s.GetOnlineClasses(courseId));
            Get("GetShareLectures", (Store s, int? userId) => s.GetShareLectures(userId));
            Get("GetMyOrders", (Store s, int? userId) => s.GetMyOrders(userId));
            Get("GetPromoDetail", (Store s, string code) => s.GetPromoDetail(code));
            Get("EnrollInCourse", (Store s, int? studentId, int? courseId) => s.EnrollInCourse(studentId, courseId));
            Post("EnrollInCourse", (Store s, [FromBody] EnrollRequest body) => s.EnrollInCourse(body));
            Post("EnrollInCourses", (Store s, [FromBody] EnrollRequest body) => s.EnrollInCourses(body));
            Post("SaveAssignCourse", (Store s, [FromBody] List<int?> courseIds, int? teacherId, int? studentId) => s.SaveAssignCourse(courseIds, teacherId, studentId));
            Get("GetAssignedCourses", (Store s, int? teacherId, int? studentId) => s.GetAssignedCourses(teacherId, studentId));

            Get("GetComments", (Store s, int? lessonId) => s.GetComments(lessonId));
            Post("AddComments", (Store s, [FromBody] Comment body) => s.AddComments(body));
            Get("GetForumCategories", (Store s) => s.GetForumCategories());
            Get("GetForums", (Store s) => s.GetForums());
            Post("AddNewForum", (Store s, [FromBody] Forum body, int? userId) => s.AddNewForum(body, userId));
            Get("GetForumDiscussions", (Store s, int? forumId) => s.GetForumDiscussions(forumId));
            Post("AddNewForumDiscussion", (Store s, [FromBody] Discussion body) => s.AddNewForumDiscussion(body));

            Get("GetMessage", (Store s, int? messageId) => s.GetMessage(messageId));
            Get("GetMessageList", (Store s, int? studentId, int? teacherId) => s.GetMessageList(studentId, teacherId));
            Get("GetChatList", (Store s, int? studentId, int? teacherId) => s.GetChatList(studentId, teacherId));
            Post("AddChatMessage", (Store s, [FromBody] ChatMessage body) => s.AddChatMessage(body));

            Get("Complaints", (Store s, int? userId) => s.ComplaintsOf(userId));
            Post("ComplaintSave", (Store s, [FromBody] Complaint body) => s.ComplaintSave(body));
            Get("GetComplaintChat", (Store s, int? complaintId) => s.GetComplaintChat(complaintId));
            Post("ContactUs", (Store s, [FromBody] Contact body) => s.ContactUs(body));
            Get("UpdateAttendance", (Store s, int? userId, string qr) => s.UpdateAttendance(userId, qr));
            Get("GetFolders", (Store s) => s.GetFolders());
            Get("FolderDetail", (Store s, HttpRequest req, int? id) => s.FolderDetail(id, $"{req.Scheme}://{req.Host}"));
            return app;
        }
    }
}
