/*
 * Maps one row with a nullable Id and a Name; a null Id is left out when the row is written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A past-paper folder
    /// </summary>
    [DataContract]
    public partial class Tblddl
    {
        /// <summary>
        /// A reply without Id leaves this null instead of 0.
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
