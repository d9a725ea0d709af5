using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A discussion of a forum topic
    /// </summary>
    [DataContract]
    public partial class EnForumDiscussion
    {
        [DataMember(Name = "StudentId", EmitDefaultValue = false)]
        public int? StudentId { get; set; }

        [DataMember(Name = "ForumId", EmitDefaultValue = false)]
        public long? ForumId { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "DiscussionBy", EmitDefaultValue = false)]
        public string DiscussionBy { get; set; }

        [DataMember(Name = "TimeStamp", EmitDefaultValue = false)]
        public DateTime? TimeStamp { get; set; }

        /// <summary>
        /// Background colour of the avatar, hex (set by the app).
        /// </summary>
        [JsonIgnore]
        public string Color { get; set; }

        /// <summary>
        /// Avatar text: the initial of the author.
        /// </summary>
        [JsonIgnore]
        public string By
        {
            get { return string.IsNullOrEmpty(DiscussionBy) ? string.Empty : DiscussionBy.Substring(0, 1).ToUpper(); }
        }
    }
}
