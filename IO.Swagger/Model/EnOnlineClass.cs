/*
 * Online class of a course as sent by the server: a time string, a link and a list of date
 * strings, all kept as text with no parsing here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// An online class of a course
    /// </summary>
    [DataContract]
    public partial class EnOnlineClass
    {
        [DataMember(Name = "Time", EmitDefaultValue = false)]
        public string Time { get; set; }

        [DataMember(Name = "Link", EmitDefaultValue = false)]
        public string Link { get; set; }

        [DataMember(Name = "Dates", EmitDefaultValue = false)]
        public List<string> Dates { get; set; }
    }
}
