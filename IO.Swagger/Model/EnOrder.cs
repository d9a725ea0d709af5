/*
 * Order of a student, with its date, amount, paid sum and course names as strings. Amount and Paid
 * are separate doubles, and nothing here derives a balance from them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// An order of a student
    /// </summary>
    [DataContract]
    public partial class EnOrder
    {
        [DataMember(Name = "Date", EmitDefaultValue = false)]
        public DateTime? Date { get; set; }

        [DataMember(Name = "Amount", EmitDefaultValue = false)]
        public double? Amount { get; set; }

        [DataMember(Name = "Paid", EmitDefaultValue = false)]
        public double? Paid { get; set; }

        [DataMember(Name = "Courses", EmitDefaultValue = false)]
        public List<string> Courses { get; set; }
    }
}
