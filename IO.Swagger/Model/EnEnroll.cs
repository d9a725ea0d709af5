/*
 * Enrollment request for one or more courses, carrying the coupon, discount, amount and the
 * per-course lines in Courses. Refference is a second, unserialized name for Reference, so code
 * using either spelling reads and writes the same stored value, and the JSON carries it only once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// An enrollment request; Reference is the receipt picture (base64)
    /// </summary>
    [DataContract]
    public partial class EnEnroll
    {
        [DataMember(Name = "StudentId", EmitDefaultValue = false)]
        public int? StudentId { get; set; }

        [DataMember(Name = "CourseId", EmitDefaultValue = false)]
        public int? CourseId { get; set; }

        [DataMember(Name = "SubCategoryId", EmitDefaultValue = false)]
        public int? SubCategoryId { get; set; }

        [DataMember(Name = "CouponId", EmitDefaultValue = false)]
        public int? CouponId { get; set; }

        [DataMember(Name = "Code", EmitDefaultValue = false)]
        public string Code { get; set; }

        [DataMember(Name = "Reference", EmitDefaultValue = false)]
        public string Reference { get; set; }

        /// <summary>
        /// Discount and Amount are stored as given; nothing here computes one from the other or
        /// from the course lines.
        /// </summary>
        [DataMember(Name = "Discount", EmitDefaultValue = false)]
        public float? Discount { get; set; }

        [DataMember(Name = "Amount", EmitDefaultValue = false)]
        public float? Amount { get; set; }

        [DataMember(Name = "Courses", EmitDefaultValue = false)]
        public List<EnCourseEnroll> Courses { get; set; }

        /// <summary>
        /// The same value as Reference (the payment receipt).
        /// </summary>
        [JsonIgnore]
        public string Refference
        {
            get { return Reference; }
            // Setting Refference to null clears Reference, which then drops out of the JSON.
            set { Reference = value; }
        }
    }
}
