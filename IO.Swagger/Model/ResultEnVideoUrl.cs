/*
 * Holds a server reply with only a Data list of EnVideoUrl; their PlayURL is JsonIgnore, so the
 * reply never fills it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultEnVideoUrl
    /// </summary>
    [DataContract]
    public partial class ResultEnVideoUrl
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<EnVideoUrl> Data { get; set; }
    }
}
