/*
 * Holds a server reply: a list of EnChat items under the JSON key Data, and a Message text beside
 * it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultEnChat
    /// </summary>
    [DataContract]
    public partial class ResultEnChat
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<EnChat> Data { get; set; }

        /// <summary>
        /// Null values are skipped when the object is written.
        /// </summary>
        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
