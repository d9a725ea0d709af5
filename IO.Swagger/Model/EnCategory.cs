/*
 * Data contract for a course sub-category exchanged as JSON. Because the class is a
 * [DataContract], Newtonsoft serializes only the [DataMember] properties, under the given names,
 * and EmitDefaultValue = false drops any property that is null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A sub-category of courses
    /// </summary>
    [DataContract]
    public partial class EnCategory
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "Description", EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Name = "Photo", EmitDefaultValue = false)]
        public string Photo { get; set; }

        /// <summary>
        /// Courses nested in the sub-category; a null list omits the key rather than sending an
        /// empty array.
        /// </summary>
        [DataMember(Name = "Courses", EmitDefaultValue = false)]
        public List<EnCourse> Courses { get; set; }
    }
}
