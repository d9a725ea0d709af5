/*
 * Single chat message as exchanged with the server. Only the [DataMember] fields are serialized,
 * with nulls omitted; the [JsonIgnore] members stay on the client. FromPhotoUrl is filled in by
 * the app, while the other URL properties prefix the stored relative paths with
 * Constants.BASE_IMAGE_URL on each read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A chat message: MessageType 1 text, 2 audio, 3 image
    /// </summary>
    [DataContract]
    public partial class EnChatMessage
    {
        [DataMember(Name = "MessageID", EmitDefaultValue = false)]
        public int? MessageID { get; set; }

        [DataMember(Name = "StudentId", EmitDefaultValue = false)]
        public int? StudentId { get; set; }

        [DataMember(Name = "TeacherId", EmitDefaultValue = false)]
        public int? TeacherId { get; set; }

        [DataMember(Name = "RoleId", EmitDefaultValue = false)]
        public int? RoleId { get; set; }

        [DataMember(Name = "SentBy", EmitDefaultValue = false)]
        public int? SentBy { get; set; }

        [DataMember(Name = "MessageType", EmitDefaultValue = false)]
        public int? MessageType { get; set; }

        [DataMember(Name = "FromName", EmitDefaultValue = false)]
        public string FromName { get; set; }

        [DataMember(Name = "ToName", EmitDefaultValue = false)]
        public string ToName { get; set; }

        [DataMember(Name = "ToPhoto", EmitDefaultValue = false)]
        public string ToPhoto { get; set; }

        [DataMember(Name = "TeacherPhoto", EmitDefaultValue = false)]
        public string TeacherPhoto { get; set; }

        [DataMember(Name = "StudentPhoto", EmitDefaultValue = false)]
        public string StudentPhoto { get; set; }

        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }

        /// <summary>
        /// Relative path that AttachmentUrl appends to the base URL.
        /// </summary>
        [DataMember(Name = "Attachment", EmitDefaultValue = false)]
        public string Attachment { get; set; }

        [DataMember(Name = "Duration", EmitDefaultValue = false)]
        public string Duration { get; set; }

        [DataMember(Name = "TimeStamp", EmitDefaultValue = false)]
        public DateTime? TimeStamp { get; set; }

        /// <summary>
        /// Photo of the sender (set by the app).
        /// </summary>
        [JsonIgnore]
        public string FromPhotoUrl { get; set; }

        /// <summary>
        /// String concatenation treats a null StudentPhoto as empty, so the result is then just the
        /// base URL and never null; the same holds for TeacherPhotoUrl and AttachmentUrl.
        /// </summary>
        [JsonIgnore]
        public string StudentPhotoUrl
        {
            get { return Constants.BASE_IMAGE_URL + StudentPhoto; }
        }

        [JsonIgnore]
        public string TeacherPhotoUrl
        {
            get { return Constants.BASE_IMAGE_URL + TeacherPhoto; }
        }

        [JsonIgnore]
        public string AttachmentUrl
        {
            get { return Constants.BASE_IMAGE_URL + Attachment; }
        }

        /// <summary>
        /// False for both a null and an empty Message; e.g. an image sent with Message "" has no
        /// caption to show.
        /// </summary>
        [JsonIgnore]
        public bool IsCaptionAvailable
        {
            get { return !string.IsNullOrEmpty(Message); }
        }
    }
}
