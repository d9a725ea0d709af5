/*
 * Holds a server reply: a list of EnPromoCode items under the JSON key Data, and a text under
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
    /// ResultEnPromoCode
    /// </summary>
    [DataContract]
    public partial class ResultEnPromoCode
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<EnPromoCode> Data { get; set; }

        /// <summary>
        /// Not written to JSON while it is null.
        /// </summary>
        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
