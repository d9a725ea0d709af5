/*
 * Lesson of a course, with a number, a title, a short description and two attachment lists.
 * Attachments holds EnAttachment items and CourseAttachments holds EnAttachment2 items, which
 * derive from EnAttachment. Each list is read from its own JSON key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A lesson of a course
    /// </summary>
    [DataContract]
    public partial class EnLesson
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Number", EmitDefaultValue = false)]
        public int? Number { get; set; }

        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }

        [DataMember(Name = "ShortDescription", EmitDefaultValue = false)]
        public string ShortDescription { get; set; }

        [DataMember(Name = "Attachments", EmitDefaultValue = false)]
        public List<EnAttachment> Attachments { get; set; }

        [DataMember(Name = "CourseAttachments", EmitDefaultValue = false)]
        public List<EnAttachment2> CourseAttachments { get; set; }
    }
}
