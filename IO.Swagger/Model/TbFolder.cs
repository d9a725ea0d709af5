using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A row of a past-paper folder: Type folder, or a file at FileUrl
    /// </summary>
    [DataContract]
    public partial class TbFolder
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "Type", EmitDefaultValue = false)]
        public string Type { get; set; }

        [DataMember(Name = "FileUrl", EmitDefaultValue = false)]
        public string FileUrl { get; set; }

        /// <summary>
        /// How many folders deep the app was when it loaded this row (client only).
        /// </summary>
        [JsonIgnore]
        public int Depth { get; set; }

        [JsonIgnore]
        public string Icon
        {
            get { return Type == "folder" ? "\uf07b" : "\uf15b"; }
        }
    }
}
