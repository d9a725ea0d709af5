/*
 * Holds one course category read from server JSON, with its subcategories nested as EnCategory
 * entries; a key absent from the response leaves that property null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A top-level category of courses
    /// </summary>
    [DataContract]
    public partial class EnAllCourse
    {
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "SubCategories", EmitDefaultValue = false)]
        public List<EnCategory> SubCategories { get; set; }
    }
}
