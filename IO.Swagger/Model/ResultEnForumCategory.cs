/*
 * Holds a server reply: a list of EnForumCategory items under the JSON key Data, and a Message
 * text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultEnForumCategory
    /// </summary>
    [DataContract]
    public partial class ResultEnForumCategory
    {
        /// <summary>
        /// A reply that lacks the Data key leaves this null, not empty.
        /// </summary>
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<EnForumCategory> Data { get; set; }

        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
