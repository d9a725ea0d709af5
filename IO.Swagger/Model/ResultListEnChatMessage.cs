/*
 * Holds a server reply whose Data is nested: each element is itself a list of EnChatMessage items;
 * Message carries text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultListEnChatMessage
    /// </summary>
    [DataContract]
    public partial class ResultListEnChatMessage
    {
        /// <summary>
        /// A reply without Data leaves this null; an inner list can be empty.
        /// </summary>
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<List<EnChatMessage>> Data { get; set; }

        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
