/*
 * Complaint record whose numeric Priority and Status codes are turned into display labels by
 * PriorityVal and StatusVal. Those two are [JsonIgnore], so only the codes are sent, and null
 * members are omitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A complaint: Priority 1 low, 2 normal, 3 high; Status 0 pending, 1 in progress, 2 resolved
    /// </summary>
    [DataContract]
    public partial class EnComplaint
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "StudentId", EmitDefaultValue = false)]
        public int? StudentId { get; set; }

        /// <summary>
        /// Nullable, so a status of 0 is still serialized: EmitDefaultValue = false drops only null
        /// here, not 0.
        /// </summary>
        [DataMember(Name = "Status", EmitDefaultValue = false)]
        public int? Status { get; set; }

        [DataMember(Name = "Priority", EmitDefaultValue = false)]
        public int? Priority { get; set; }

        [DataMember(Name = "Subject", EmitDefaultValue = false)]
        public string Subject { get; set; }

        [DataMember(Name = "Department", EmitDefaultValue = false)]
        public string Department { get; set; }

        [DataMember(Name = "Description", EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Name = "Attachment", EmitDefaultValue = false)]
        public string Attachment { get; set; }

        [DataMember(Name = "Date", EmitDefaultValue = false)]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Switch on the nullable Priority: null and any code outside 1 to 3, such as 0 or 4, fall
        /// to default and give an empty string.
        /// </summary>
        [JsonIgnore]
        public string PriorityVal
        {
            get
            {
                switch (Priority)
                {
                    case 1: return "Low";
                    case 2: return "Normal";
                    case 3: return "High";
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Status codes start at 0, unlike Priority; a null or unknown code, e.g. 3, gives an empty
        /// label.
        /// </summary>
        [JsonIgnore]
        public string StatusVal
        {
            get
            {
                switch (Status)
                {
                    case 0: return "Pending";
                    case 1: return "In Progress";
                    case 2: return "Resolved";
                    default: return string.Empty;
                }
            }
        }
    }
}
