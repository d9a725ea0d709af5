using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Answer of the server: Data is a JToken or a boxed primitive
    /// </summary>
    [DataContract]
    public partial class Result
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public object Data { get; set; }

        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
