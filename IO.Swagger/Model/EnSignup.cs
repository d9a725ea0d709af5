/*
 * Sign-up form sent to the server, with email, first and last name, password and phone number as
 * plain strings. Any left null are omitted from the JSON, and nothing here checks them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// EnSignup
    /// </summary>
    [DataContract]
    public partial class EnSignup
    {
        [DataMember(Name = "Email", EmitDefaultValue = false)]
        public string Email { get; set; }

        [DataMember(Name = "FirstName", EmitDefaultValue = false)]
        public string FirstName { get; set; }

        [DataMember(Name = "LastName", EmitDefaultValue = false)]
        public string LastName { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "PhoneNum", EmitDefaultValue = false)]
        public string PhoneNum { get; set; }
    }
}
