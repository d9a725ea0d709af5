/*
 * Reply after a teacher adds a student: the new student's email, password and key, deserialized
 * from the server into plain strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// The sign-in of a student just added
    /// </summary>
    [DataContract]
    public partial class EnStudentAddResp
    {
        [DataMember(Name = "Email", EmitDefaultValue = false)]
        public string Email { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "Key", EmitDefaultValue = false)]
        public string Key { get; set; }
    }
}
