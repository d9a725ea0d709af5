/*
 * Student that a teacher adds, with name, email, contact number and the courses to give, each as
 * an EnSCourse with its own expiry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A student a teacher adds
    /// </summary>
    [DataContract]
    public partial class EnStudent
    {
        [DataMember(Name = "FirstName", EmitDefaultValue = false)]
        public string FirstName { get; set; }

        [DataMember(Name = "LastName", EmitDefaultValue = false)]
        public string LastName { get; set; }

        [DataMember(Name = "Email", EmitDefaultValue = false)]
        public string Email { get; set; }

        [DataMember(Name = "ContactNo", EmitDefaultValue = false)]
        public string ContactNo { get; set; }

        /// <summary>
        /// A null list omits the key, while an empty list is still sent as an empty array.
        /// </summary>
        [DataMember(Name = "Courses", EmitDefaultValue = false)]
        public List<EnSCourse> Courses { get; set; }
    }
}
