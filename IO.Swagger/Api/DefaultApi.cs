using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IO.Swagger.Client;
using IO.Swagger.Model;
using RestSharp;

namespace IO.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class DefaultApi
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultApi"/> class
        /// using Configuration object (null means Configuration.Default); does no I/O.
        /// </summary>
        /// <param name="configuration">An instance of Configuration</param>
        public DefaultApi(Configuration configuration = null)
        {
            Configuration = configuration ?? Configuration.Default;
            ExceptionFactory = Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        public Configuration Configuration { get; set; }

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public ExceptionFactory ExceptionFactory { get; set; }

        /// <summary>
        /// GET /api/Default/Login
        /// </summary>
        /// <param name="email">sent in the query string</param>
        /// <param name="password">sent in the query string</param>
        /// <returns>Task of ResultEnLogin</returns>
        public Task<ResultEnLogin> DefaultLoginAsync(string email, string password)
        {
            return CallAsync<ResultEnLogin>("Login", Method.GET, null, ("email", email), ("password", password));
        }

        /// <summary>
        /// POST /api/Default/Signup
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of ResultEnLogin</returns>
        public Task<ResultEnLogin> DefaultSignupAsync(EnSignup body)
        {
            return CallAsync<ResultEnLogin>("Signup", Method.POST, body);
        }

        /// <summary>
        /// GET /api/Default/GetIsEncrypted
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultGetIsEncryptedAsync(int? userId)
        {
            return CallAsync<Result>("GetIsEncrypted", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/IsSecure
        /// </summary>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultIsSecureAsync()
        {
            return CallAsync<Result>("IsSecure", Method.GET, null);
        }

        /// <summary>
        /// GET /api/Default/AddFirebaseToken
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <param name="deviceId">sent in the query string</param>
        /// <param name="token">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultAddFirebaseTokenAsync(int? userId, string deviceId, string token)
        {
            return CallAsync<Result>("AddFirebaseToken", Method.GET, null, ("userId", userId), ("deviceId", deviceId), ("token", token));
        }

        /// <summary>
        /// GET /api/Default/DeleteFirebaseToken
        /// </summary>
        /// <param name="deviceId">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultDeleteFirebaseTokenAsync(string deviceId)
        {
            return CallAsync<Result>("DeleteFirebaseToken", Method.GET, null, ("deviceId", deviceId));
        }

        /// <summary>
        /// POST /api/Default/EnrollInCourse
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultEnrollInCourseAsync(EnEnroll body)
        {
            return CallAsync<Result>("EnrollInCourse", Method.POST, body);
        }

        /// <summary>
        /// GET /api/Default/EnrollInCourse
        /// </summary>
        /// <param name="studentId">sent in the query string</param>
        /// <param name="courseId">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultEnrollInCourseAsync(int? studentId, int? courseId)
        {
            return CallAsync<Result>("EnrollInCourse", Method.GET, null, ("studentId", studentId), ("courseId", courseId));
        }

        /// <summary>
        /// POST /api/Default/EnrollInCourses
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultEnrollInCoursesAsync(EnEnroll body)
        {
            return CallAsync<Result>("EnrollInCourses", Method.POST, body);
        }

        /// <summary>
        /// GET /api/Default/GetIsValidKey
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <param name="key">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultGetIsValidKeyAsync(int? userId, string key)
        {
            return CallAsync<Result>("GetIsValidKey", Method.GET, null, ("userId", userId), ("key", key));
        }

        /// <summary>
        /// POST /api/Default/UpdateUserProfile
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultUpdateUserProfileAsync(EnUser body)
        {
            return CallAsync<Result>("UpdateUserProfile", Method.POST, body);
        }

        /// <summary>
        /// POST /api/Default/AddNewForumDiscussion
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultAddNewForumDiscussionAsync(EnForumDiscussion body)
        {
            return CallAsync<Result>("AddNewForumDiscussion", Method.POST, body);
        }

        /// <summary>
        /// POST /api/Default/AddComments
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultAddCommentsAsync(EnComment body)
        {
            return CallAsync<Result>("AddComments", Method.POST, body);
        }

        /// <summary>
        /// GET /api/Default/GetVideoUrl
        /// </summary>
        /// <param name="lessonId">sent in the query string</param>
        /// <returns>Task of ResultEnVideoUrl</returns>
        public Task<ResultEnVideoUrl> DefaultGetVideoUrlAsync(int? lessonId)
        {
            return CallAsync<ResultEnVideoUrl>("GetVideoUrl", Method.GET, null, ("lessonId", lessonId));
        }

        /// <summary>
        /// GET /api/Default/GetComments
        /// </summary>
        /// <param name="lessonId">sent in the query string</param>
        /// <returns>Task of ResultEnComment</returns>
        public Task<ResultEnComment> DefaultGetCommentsAsync(int? lessonId)
        {
            return CallAsync<ResultEnComment>("GetComments", Method.GET, null, ("lessonId", lessonId));
        }

        /// <summary>
        /// GET /api/Default/GetFolders
        /// </summary>
        /// <returns>Task of ResultTblddl</returns>
        public Task<ResultTblddl> DefaultGetFoldersAsync()
        {
            return CallAsync<ResultTblddl>("GetFolders", Method.GET, null);
        }

        /// <summary>
        /// GET /api/Default/FolderDetail
        /// </summary>
        /// <param name="id">sent in the query string</param>
        /// <returns>Task of ResultTbFolder</returns>
        public Task<ResultTbFolder> DefaultFolderDetailAsync(int? id)
        {
            return CallAsync<ResultTbFolder>("FolderDetail", Method.GET, null, ("id", id));
        }

        /// <summary>
        /// GET /api/Default/GetMessage
        /// </summary>
        /// <param name="messageId">sent in the query string</param>
        /// <returns>Task of ResultEnChatMessage</returns>
        public Task<ResultEnChatMessage> DefaultGetMessageAsync(int? messageId)
        {
            return CallAsync<ResultEnChatMessage>("GetMessage", Method.GET, null, ("messageId", messageId));
        }

        /// <summary>
        /// GET /api/Default/GetMessageList
        /// </summary>
        /// <param name="studentId">sent in the query string</param>
        /// <param name="teacherId">sent in the query string</param>
        /// <returns>Task of ResultListEnChatMessage</returns>
        public Task<ResultListEnChatMessage> DefaultGetMessageListAsync(int? studentId, int? teacherId)
        {
            return CallAsync<ResultListEnChatMessage>("GetMessageList", Method.GET, null, ("studentId", studentId), ("teacherId", teacherId));
        }

        /// <summary>
        /// POST /api/Default/AddChatMessage
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultAddChatMessageAsync(EnChatMessage body)
        {
            return CallAsync<Result>("AddChatMessage", Method.POST, body);
        }

        /// <summary>
        /// GET /api/Default/GetProfile
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnUser</returns>
        public Task<ResultEnUser> DefaultGetProfileAsync(int? userId)
        {
            return CallAsync<ResultEnUser>("GetProfile", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/IsStudentActive
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <param name="key">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultIsStudentActiveAsync(int? userId, string key)
        {
            return CallAsync<Result>("IsStudentActive", Method.GET, null, ("userId", userId), ("key", key));
        }

        /// <summary>
        /// GET /api/Default/GetOnlineClasses
        /// </summary>
        /// <param name="courseId">sent in the query string</param>
        /// <returns>Task of ResultEnOnlineClass</returns>
        public Task<ResultEnOnlineClass> DefaultGetOnlineClassesAsync(int? courseId)
        {
            return CallAsync<ResultEnOnlineClass>("GetOnlineClasses", Method.GET, null, ("courseId", courseId));
        }

        /// <summary>
        /// GET /api/Default/GetCourses
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnCourse</returns>
        public Task<ResultEnCourse> DefaultGetCoursesAsync(int? userId)
        {
            return CallAsync<ResultEnCourse>("GetCourses", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/GetChatList
        /// </summary>
        /// <param name="studentId">sent in the query string</param>
        /// <param name="teacherId">sent in the query string</param>
        /// <returns>Task of ResultEnChat</returns>
        public Task<ResultEnChat> DefaultGetChatListAsync(int? studentId, int? teacherId)
        {
            return CallAsync<ResultEnChat>("GetChatList", Method.GET, null, ("studentId", studentId), ("teacherId", teacherId));
        }

        /// <summary>
        /// GET /api/Default/GetComplaintPolicy
        /// </summary>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultGetComplaintPolicyAsync()
        {
            return CallAsync<Result>("GetComplaintPolicy", Method.GET, null);
        }

        /// <summary>
        /// POST /api/Default/AddNewForum
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultAddNewForumAsync(EnForum body, int? userId)
        {
            return CallAsync<Result>("AddNewForum", Method.POST, body, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/GetForumCategories
        /// </summary>
        /// <returns>Task of ResultEnForumCategory</returns>
        public Task<ResultEnForumCategory> DefaultGetForumCategoriesAsync()
        {
            return CallAsync<ResultEnForumCategory>("GetForumCategories", Method.GET, null);
        }

        /// <summary>
        /// GET /api/Default/UpdateAttendance
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <param name="qr">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultUpdateAttendanceAsync(int? userId, string qr)
        {
            return CallAsync<Result>("UpdateAttendance", Method.GET, null, ("userId", userId), ("qr", qr));
        }

        /// <summary>
        /// GET /api/Default/GetShareLectures
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnSharedLect</returns>
        public Task<ResultEnSharedLect> DefaultGetShareLecturesAsync(int? userId)
        {
            return CallAsync<ResultEnSharedLect>("GetShareLectures", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/GetDirectAllCourses
        /// </summary>
        /// <returns>Task of ResultEnCourse</returns>
        public Task<ResultEnCourse> DefaultGetDirectAllCoursesAsync()
        {
            return CallAsync<ResultEnCourse>("GetDirectAllCourses", Method.GET, null);
        }

        /// <summary>
        /// POST /api/Default/AddStudent
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of ResultEnStudentAddResp</returns>
        public Task<ResultEnStudentAddResp> DefaultAddStudentAsync(EnStudent body)
        {
            return CallAsync<ResultEnStudentAddResp>("AddStudent", Method.POST, body);
        }

        /// <summary>
        /// POST /api/Default/ContactUs
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultContactUsAsync(ContactInfo body)
        {
            return CallAsync<Result>("ContactUs", Method.POST, body);
        }

        /// <summary>
        /// GET /api/Default/GetLessons
        /// </summary>
        /// <param name="courseId">sent in the query string</param>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnLesson</returns>
        public Task<ResultEnLesson> DefaultGetLessonsAsync(int? courseId, int? userId)
        {
            return CallAsync<ResultEnLesson>("GetLessons", Method.GET, null, ("courseId", courseId), ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/GetStudents
        /// </summary>
        /// <param name="teacherId">sent in the query string</param>
        /// <returns>Task of ResultEnTeacher</returns>
        public Task<ResultEnTeacher> DefaultGetStudentsAsync(int? teacherId)
        {
            return CallAsync<ResultEnTeacher>("GetStudents", Method.GET, null, ("teacherId", teacherId));
        }

        /// <summary>
        /// GET /api/Default/GetMyCourses
        /// </summary>
        /// <param name="teacherId">sent in the query string</param>
        /// <returns>Task of ResultEnCourseWithLect</returns>
        public Task<ResultEnCourseWithLect> DefaultGetMyCoursesAsync(int? teacherId)
        {
            return CallAsync<ResultEnCourseWithLect>("GetMyCourses", Method.GET, null, ("teacherId", teacherId));
        }

        /// <summary>
        /// POST /api/Default/SaveAssignCourse
        /// </summary>
        /// <param name="courseIds">sent as the JSON body</param>
        /// <param name="teacherId">sent in the query string</param>
        /// <param name="studentId">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultSaveAssignCourseAsync(List<int?> courseIds, int? teacherId, int? studentId)
        {
            return CallAsync<Result>("SaveAssignCourse", Method.POST, courseIds, ("teacherId", teacherId), ("studentId", studentId));
        }

        /// <summary>
        /// GET /api/Default/GetAssignedCourses
        /// </summary>
        /// <param name="teacherId">sent in the query string</param>
        /// <param name="studentId">sent in the query string</param>
        /// <returns>Task of ResultEnCourseEnroll</returns>
        public Task<ResultEnCourseEnroll> DefaultGetAssignedCoursesAsync(int? teacherId, int? studentId)
        {
            return CallAsync<ResultEnCourseEnroll>("GetAssignedCourses", Method.GET, null, ("teacherId", teacherId), ("studentId", studentId));
        }

        /// <summary>
        /// GET /api/Default/Complaints
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnComplaint</returns>
        public Task<ResultEnComplaint> DefaultComplaintsAsync(int? userId)
        {
            return CallAsync<ResultEnComplaint>("Complaints", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// POST /api/Default/ComplaintSave
        /// </summary>
        /// <param name="body">sent as the JSON body</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultComplaintSaveAsync(EnComplaint body)
        {
            return CallAsync<Result>("ComplaintSave", Method.POST, body);
        }

        /// <summary>
        /// GET /api/Default/GetComplaintChat
        /// </summary>
        /// <param name="complaintId">sent in the query string</param>
        /// <returns>Task of ResultEnComplaintChat</returns>
        public Task<ResultEnComplaintChat> DefaultGetComplaintChatAsync(int? complaintId)
        {
            return CallAsync<ResultEnComplaintChat>("GetComplaintChat", Method.GET, null, ("complaintId", complaintId));
        }

        /// <summary>
        /// GET /api/Default/GetForumDiscussions
        /// </summary>
        /// <param name="forumId">sent in the query string</param>
        /// <returns>Task of ResultEnForumDiscussion</returns>
        public Task<ResultEnForumDiscussion> DefaultGetForumDiscussionsAsync(int? forumId)
        {
            return CallAsync<ResultEnForumDiscussion>("GetForumDiscussions", Method.GET, null, ("forumId", forumId));
        }

        /// <summary>
        /// GET /api/Default/UpdatePassword
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <param name="oldPassword">sent in the query string</param>
        /// <param name="newPassword">sent in the query string</param>
        /// <returns>Task of Result</returns>
        public Task<Result> DefaultUpdatePasswordAsync(int? userId, string oldPassword, string newPassword)
        {
            return CallAsync<Result>("UpdatePassword", Method.GET, null, ("userId", userId), ("oldPassword", oldPassword), ("newPassword", newPassword));
        }

        /// <summary>
        /// GET /api/Default/GetAllTeachers
        /// </summary>
        /// <returns>Task of ResultEnTeacher</returns>
        public Task<ResultEnTeacher> DefaultGetAllTeachersAsync()
        {
            return CallAsync<ResultEnTeacher>("GetAllTeachers", Method.GET, null);
        }

        /// <summary>
        /// GET /api/Default/GetMyOrders
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnOrder</returns>
        public Task<ResultEnOrder> DefaultGetMyOrdersAsync(int? userId)
        {
            return CallAsync<ResultEnOrder>("GetMyOrders", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/GetForums
        /// </summary>
        /// <returns>Task of ResultEnForum</returns>
        public Task<ResultEnForum> DefaultGetForumsAsync()
        {
            return CallAsync<ResultEnForum>("GetForums", Method.GET, null);
        }

        /// <summary>
        /// GET /api/Default/GetAllStudents
        /// </summary>
        /// <returns>Task of ResultEnTeacher</returns>
        public Task<ResultEnTeacher> DefaultGetAllStudentsAsync()
        {
            return CallAsync<ResultEnTeacher>("GetAllStudents", Method.GET, null);
        }

        /// <summary>
        /// GET /api/Default/GetEnrollCourses
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnCourse</returns>
        public Task<ResultEnCourse> DefaultGetEnrollCoursesAsync(int? userId)
        {
            return CallAsync<ResultEnCourse>("GetEnrollCourses", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/GetAllCourses
        /// </summary>
        /// <param name="userId">sent in the query string</param>
        /// <returns>Task of ResultEnAllCourse</returns>
        public Task<ResultEnAllCourse> DefaultGetAllCoursesAsync(int? userId)
        {
            return CallAsync<ResultEnAllCourse>("GetAllCourses", Method.GET, null, ("userId", userId));
        }

        /// <summary>
        /// GET /api/Default/GetPromoDetail
        /// </summary>
        /// <param name="code">sent in the query string</param>
        /// <returns>Task of ResultEnPromoCode</returns>
        public Task<ResultEnPromoCode> DefaultGetPromoDetailAsync(string code)
        {
            return CallAsync<ResultEnPromoCode>("GetPromoDetail", Method.GET, null, ("code", code));
        }

        // Calls /api/Default/{name}: scalar arguments in the query string, body (if any) as JSON.
        private async Task<T> CallAsync<T>(string name, Method method, object body, params (string Name, object Value)[] queryParams)
        {
            var localVarQueryParams = queryParams.Where(p => p.Value != null)
                .Select(p => new KeyValuePair<string, string>(p.Name, Configuration.ApiClient.ParameterToString(p.Value)))
                .ToList();
            IRestResponse localVarResponse = await Configuration.ApiClient.CallApiAsync("/api/Default/" + name, method, localVarQueryParams, body);
            Exception exception = ExceptionFactory?.Invoke("Default" + name, localVarResponse);
            if (exception != null)
            {
                throw exception;
            }
            return (T)Configuration.ApiClient.Deserialize(localVarResponse, typeof(T));
        }
    }
}
