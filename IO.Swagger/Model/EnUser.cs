/*
 * Profile of a user as read from and written to the server: personal details, contact numbers,
 * image, birth date, three flags and the survey courses. IsAgree is an unserialized second name
 * for IsShare, so a form bound to IsAgree writes straight into the field that goes into the JSON.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// The profile of a user
    /// </summary>
    [DataContract]
    public partial class EnUser
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "FirstName", EmitDefaultValue = false)]
        public string FirstName { get; set; }

        [DataMember(Name = "LastName", EmitDefaultValue = false)]
        public string LastName { get; set; }

        [DataMember(Name = "FatherName", EmitDefaultValue = false)]
        public string FatherName { get; set; }

        [DataMember(Name = "ParentNo", EmitDefaultValue = false)]
        public string ParentNo { get; set; }

        [DataMember(Name = "ExternalRegno", EmitDefaultValue = false)]
        public string ExternalRegno { get; set; }

        [DataMember(Name = "PhoneNum", EmitDefaultValue = false)]
        public string PhoneNum { get; set; }

        [DataMember(Name = "Image", EmitDefaultValue = false)]
        public string Image { get; set; }

        /// <summary>
        /// Nullable, so an unknown birth date is omitted rather than sent as DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "Dob", EmitDefaultValue = false)]
        public DateTime? Dob { get; set; }

        [DataMember(Name = "IsShare", EmitDefaultValue = false)]
        public bool? IsShare { get; set; }

        [DataMember(Name = "IsOnline", EmitDefaultValue = false)]
        public bool? IsOnline { get; set; }

        [DataMember(Name = "IsPhysical", EmitDefaultValue = false)]
        public bool? IsPhysical { get; set; }

        /// <summary>
        /// One EnSurveyCourse per surveyed course; null omits the key.
        /// </summary>
        [DataMember(Name = "SurveyCourses", EmitDefaultValue = false)]
        public List<EnSurveyCourse> SurveyCourses { get; set; }

        /// <summary>
        /// The consent of the profile form: the same value as IsShare.
        /// </summary>
        [JsonIgnore]
        public bool? IsAgree
        {
            // A null IsShare reads as null here too, so IsAgree stays null rather than false until
            // a value is set.
            get { return IsShare; }
            set { IsShare = value; }
        }
    }
}
