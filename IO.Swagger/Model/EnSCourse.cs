/*
 * Course given to a new student and listed in EnStudent.Courses: a course id and an optional
 * expiry, which is left out of the JSON when null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A course given to a new student
    /// </summary>
    [DataContract]
    public partial class EnSCourse
    {
        [DataMember(Name = "CourseId", EmitDefaultValue = false)]
        public int? CourseId { get; set; }

        [DataMember(Name = "Expiry", EmitDefaultValue = false)]
        public DateTime? Expiry { get; set; }
    }
}
