/*
 * Lecture shared with a student: a video id, the lecture, lesson and course as display strings,
 * and the video address. VideoUrl is stored as given, without the base URL prefix that other
 * models add.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A lecture shared with a student
    /// </summary>
    [DataContract]
    public partial class EnSharedLect
    {
        [DataMember(Name = "VideoId", EmitDefaultValue = false)]
        public int? VideoId { get; set; }

        [DataMember(Name = "Lecture", EmitDefaultValue = false)]
        public string Lecture { get; set; }

        [DataMember(Name = "Lesson", EmitDefaultValue = false)]
        public string Lesson { get; set; }

        [DataMember(Name = "Course", EmitDefaultValue = false)]
        public string Course { get; set; }

        [DataMember(Name = "VideoUrl", EmitDefaultValue = false)]
        public string VideoUrl { get; set; }
    }
}
