/*
 * Holds a server reply: a list of EnAllCourse items read from the JSON key Data, and a text read
 * from Message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultEnAllCourse
    /// </summary>
    [DataContract]
    public partial class ResultEnAllCourse
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<EnAllCourse> Data { get; set; }

        /// <summary>
        /// Left out of written JSON while it is null.
        /// </summary>
        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
