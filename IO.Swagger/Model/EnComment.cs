/*
 * Comment on a lesson, linking StdId and LessonId with its text, author name and time. It is a
 * plain data contract, and null members are left out of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A comment on a lesson
    /// </summary>
    [DataContract]
    public partial class EnComment
    {
        [DataMember(Name = "StdId", EmitDefaultValue = false)]
        public int? StdId { get; set; }

        [DataMember(Name = "LessonId", EmitDefaultValue = false)]
        public int? LessonId { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "CommentBy", EmitDefaultValue = false)]
        public string CommentBy { get; set; }

        /// <summary>
        /// Nullable, so an unset time is omitted rather than sent as DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "TimeStamp", EmitDefaultValue = false)]
        public DateTime? TimeStamp { get; set; }
    }
}
