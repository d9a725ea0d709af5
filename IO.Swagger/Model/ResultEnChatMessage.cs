/*
 * Holds a server reply that maps only the JSON key Data, read as a list of EnChatMessage items;
 * there is no Message property.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultEnChatMessage
    /// </summary>
    [DataContract]
    public partial class ResultEnChatMessage
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<EnChatMessage> Data { get; set; }
    }
}
