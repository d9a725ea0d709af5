/*
 * One line of a complaint's conversation, holding the text, a flag named IsUserreply and a time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A message of a complaint's conversation
    /// </summary>
    [DataContract]
    public partial class EnComplaintChat
    {
        [DataMember(Name = "IsUserreply", EmitDefaultValue = false)]
        public bool? IsUserreply { get; set; }

        [DataMember(Name = "ChatText", EmitDefaultValue = false)]
        public string ChatText { get; set; }

        /// <summary>
        /// Qualified as System.DateTime because the property has the same name as the type.
        /// </summary>
        [DataMember(Name = "DateTime", EmitDefaultValue = false)]
        public System.DateTime? DateTime { get; set; }
    }
}
