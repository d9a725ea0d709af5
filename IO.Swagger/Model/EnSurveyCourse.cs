/*
 * Course row of the profile survey with four fixed month slots: AttemptMonthN holds the month text
 * and IsAttemptMonthN its flag, paired by the same number from 1 to 4. There is no collection, so
 * adding a fifth slot means adding both properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A course of the profile survey
    /// </summary>
    [DataContract]
    public partial class EnSurveyCourse
    {
        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }

        [DataMember(Name = "AttemptMonth1", EmitDefaultValue = false)]
        public string AttemptMonth1 { get; set; }

        [DataMember(Name = "AttemptMonth2", EmitDefaultValue = false)]
        public string AttemptMonth2 { get; set; }

        [DataMember(Name = "AttemptMonth3", EmitDefaultValue = false)]
        public string AttemptMonth3 { get; set; }

        [DataMember(Name = "AttemptMonth4", EmitDefaultValue = false)]
        public string AttemptMonth4 { get; set; }

        /// <summary>
        /// Nullable flags: with EmitDefaultValue = false only null is dropped, so an explicit false
        /// is still sent.
        /// </summary>
        [DataMember(Name = "IsAttemptMonth1", EmitDefaultValue = false)]
        public bool? IsAttemptMonth1 { get; set; }

        [DataMember(Name = "IsAttemptMonth2", EmitDefaultValue = false)]
        public bool? IsAttemptMonth2 { get; set; }

        [DataMember(Name = "IsAttemptMonth3", EmitDefaultValue = false)]
        public bool? IsAttemptMonth3 { get; set; }

        [DataMember(Name = "IsAttemptMonth4", EmitDefaultValue = false)]
        public bool? IsAttemptMonth4 { get; set; }
    }
}
