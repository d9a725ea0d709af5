/*
 * Holds the contact form that DefaultContactUsAsync posts as the JSON body; ApiClient.Serialize
 * ignores nulls, so any property left unset is left out of the request.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ContactInfo
    /// </summary>
    [DataContract]
    public partial class ContactInfo
    {
        /// <summary>
        /// With DataContract applied, each DataMember Name is the JSON key, so renaming a property
        /// keeps the wire format.
        /// </summary>
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "Email", EmitDefaultValue = false)]
        public string Email { get; set; }

        [DataMember(Name = "ContactNo", EmitDefaultValue = false)]
        public string ContactNo { get; set; }

        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
    }
}
