/*
 * Inbox row for a conversation between a student and a teacher. The server's fields are read into
 * nullable properties, and the [JsonIgnore] members derive display values from them without being
 * serialized. PhotoUrl picks a photo by comparing Name with StudentName. IsVM, IsImg,
 * isIconVisible and Icon all derive from MessageType, so changing its codes changes all four.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A conversation of the inbox
    /// </summary>
    [DataContract]
    public partial class EnChat
    {
        [DataMember(Name = "StudentId", EmitDefaultValue = false)]
        public int? StudentId { get; set; }

        [DataMember(Name = "TeacherId", EmitDefaultValue = false)]
        public int? TeacherId { get; set; }

        [DataMember(Name = "MessageType", EmitDefaultValue = false)]
        public int? MessageType { get; set; }

        [DataMember(Name = "UnreadCount", EmitDefaultValue = false)]
        public int? UnreadCount { get; set; }

        [DataMember(Name = "StudentName", EmitDefaultValue = false)]
        public string StudentName { get; set; }

        [DataMember(Name = "TeacherName", EmitDefaultValue = false)]
        public string TeacherName { get; set; }

        [DataMember(Name = "StudentPhoto", EmitDefaultValue = false)]
        public string StudentPhoto { get; set; }

        [DataMember(Name = "TeacherPhoto", EmitDefaultValue = false)]
        public string TeacherPhoto { get; set; }

        [DataMember(Name = "LastMessage", EmitDefaultValue = false)]
        public string LastMessage { get; set; }

        [DataMember(Name = "Duration", EmitDefaultValue = false)]
        public string Duration { get; set; }

        [DataMember(Name = "TimeStamp", EmitDefaultValue = false)]
        public DateTime? TimeStamp { get; set; }

        [DataMember(Name = "IsOnline", EmitDefaultValue = false)]
        public bool? IsOnline { get; set; }

        /// <summary>
        /// Name of the chat partner
        /// </summary>
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// Uses StudentPhoto only when StudentName is non-null and equals Name, and TeacherPhoto
        /// otherwise; e.g. Name "A" with StudentName "A" gives the student photo, while a null
        /// StudentName gives the teacher photo. A null photo concatenates as empty, leaving just
        /// the base URL.
        /// </summary>
        [JsonIgnore]
        public string PhotoUrl
        {
            get { return Constants.BASE_IMAGE_URL + (StudentName != null && Name == StudentName ? StudentPhoto : TeacherPhoto); }
        }

        [JsonIgnore]
        public bool IsVM
        {
            get { return MessageType == 2; }
        }

        [JsonIgnore]
        public bool IsImg
        {
            get { return MessageType == 3; }
        }

        /// <summary>
        /// True for codes 2 and 3; a null MessageType makes both checks false, so this is false.
        /// </summary>
        [JsonIgnore]
        public bool isIconVisible
        {
            get { return IsVM || IsImg; }
        }

        /// <summary>
        /// Returns one of two fixed glyph strings for codes 2 and 3, and an empty string for any
        /// other code, including null.
        /// </summary>
        [JsonIgnore]
        public string Icon
        {
            get { return IsVM ? "\uf130" : IsImg ? "\uf03e" : string.Empty; }
        }
    }
}
