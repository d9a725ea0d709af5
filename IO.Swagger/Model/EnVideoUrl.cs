using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A video of a lesson or a course
    /// </summary>
    [DataContract]
    public partial class EnVideoUrl
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }

        [DataMember(Name = "URL", EmitDefaultValue = false)]
        public string URL { get; set; }

        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }

        /// <summary>
        /// The URL the player plays (set by the app).
        /// </summary>
        [JsonIgnore]
        public string PlayURL { get; set; }
    }
}
