using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A course of a teacher
    /// </summary>
    [DataContract]
    public partial class EnCourseWithLect
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }

        /// <summary>
        /// Whether the course is assigned in the app's list (client only).
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }
    }
}
