using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// An attachment of a lesson: Type 1 book, 2 exam kit, 3 notes; ContentType 1 a file, else Name is a URL
    /// </summary>
    [DataContract]
    public partial class EnAttachment
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Type", EmitDefaultValue = false)]
        public int? Type { get; set; }

        [DataMember(Name = "ContentType", EmitDefaultValue = false)]
        public int? ContentType { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "ActualName", EmitDefaultValue = false)]
        public string ActualName { get; set; }

        /// <summary>
        /// Local path of the downloaded file (client only).
        /// </summary>
        [JsonIgnore]
        public string Path { get; set; }
    }
}
