/*
 * One course line inside an enrollment request (EnEnroll.Courses), with the course id, its name, a
 * month string and the amount as a nullable float. Null fields are left out of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A course of an enrollment
    /// </summary>
    [DataContract]
    public partial class EnCourseEnroll
    {
        [DataMember(Name = "CourseId", EmitDefaultValue = false)]
        public int? CourseId { get; set; }

        [DataMember(Name = "Coursename", EmitDefaultValue = false)]
        public string Coursename { get; set; }

        /// <summary>
        /// Kept as free text; nothing here parses or checks it.
        /// </summary>
        [DataMember(Name = "Month", EmitDefaultValue = false)]
        public string Month { get; set; }

        [DataMember(Name = "Amount", EmitDefaultValue = false)]
        public float? Amount { get; set; }
    }
}
