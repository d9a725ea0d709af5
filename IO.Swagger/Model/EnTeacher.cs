using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A teacher, or a student in a teacher's lists
    /// </summary>
    [DataContract]
    public partial class EnTeacher
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "Photo", EmitDefaultValue = false)]
        public string Photo { get; set; }

        [DataMember(Name = "Description", EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// Whether the app's list has this row selected (client only).
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }

        [JsonIgnore]
        public string PhotoUrl
        {
            get { return Constants.BASE_IMAGE_URL + Photo; }
        }
    }
}
