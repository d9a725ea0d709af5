/*
 * Holds a server reply: a list of EnComplaint items under the JSON key Data, and a text under
 * Message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultEnComplaint
    /// </summary>
    [DataContract]
    public partial class ResultEnComplaint
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<EnComplaint> Data { get; set; }

        /// <summary>
        /// Not written to JSON while it is null.
        /// </summary>
        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
