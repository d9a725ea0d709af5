/*
 * Forum topic with its title, content, author, photo and discussion count. PhotoUrl and
 * DiscussionCountVal are display values derived from the data members, and they are not
 * serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A forum topic
    /// </summary>
    [DataContract]
    public partial class EnForum
    {
        /// <summary>
        /// A long, unlike most ids in these models; EnForumDiscussion.ForumId is also long to match
        /// it.
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public long? Id { get; set; }

        [DataMember(Name = "CategoryId", EmitDefaultValue = false)]
        public int? CategoryId { get; set; }

        [DataMember(Name = "DiscussionCount", EmitDefaultValue = false)]
        public int? DiscussionCount { get; set; }

        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "CreatedBy", EmitDefaultValue = false)]
        public string CreatedBy { get; set; }

        [DataMember(Name = "Photo", EmitDefaultValue = false)]
        public string Photo { get; set; }

        [DataMember(Name = "TimeStamp", EmitDefaultValue = false)]
        public DateTime? TimeStamp { get; set; }

        [JsonIgnore]
        public string PhotoUrl
        {
            get { return Constants.BASE_IMAGE_URL + Photo; }
        }

        [JsonIgnore]
        public string DiscussionCountVal
        {
            // A missing count shows as "0" rather than as empty text; e.g. null gives "0" and 12
            // gives "12".
            get { return (DiscussionCount ?? 0).ToString(); }
        }
    }
}
