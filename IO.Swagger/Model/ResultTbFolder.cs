/*
 * Holds a server reply: a TbFolder list under Data and a Message; each row's Depth and Icon are
 * JsonIgnore, so the reply never fills them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultTbFolder
    /// </summary>
    [DataContract]
    public partial class ResultTbFolder
    {
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public List<TbFolder> Data { get; set; }

        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
