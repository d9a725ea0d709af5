/*
 * Course shown in lists and detail views. It derives from BindableModel, so setting either
 * enrollment flag raises change notifications for that flag and for EnrollTxt, which depends on
 * it. The other properties are plain auto-properties that raise no notification when set. The
 * [JsonIgnore] members derive display values and are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A course
    /// </summary>
    [DataContract]
    public partial class EnCourse : BindableModel
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }

        [DataMember(Name = "Description", EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Name = "Photo", EmitDefaultValue = false)]
        public string Photo { get; set; }

        [DataMember(Name = "TeacherName", EmitDefaultValue = false)]
        public string TeacherName { get; set; }

        [DataMember(Name = "Price", EmitDefaultValue = false)]
        public double? Price { get; set; }

        [DataMember(Name = "isExpired", EmitDefaultValue = false)]
        public bool? isExpired { get; set; }

        [DataMember(Name = "IsFree", EmitDefaultValue = false)]
        public bool? IsFree { get; set; }

        [DataMember(Name = "StartDate", EmitDefaultValue = false)]
        public DateTime? StartDate { get; set; }

        [DataMember(Name = "Videos", EmitDefaultValue = false)]
        public List<EnVideoUrl> Videos { get; set; }

        /// <summary>
        /// Backing fields let the setters call OnPropertyChanged after storing the value.
        /// </summary>
        private bool? _isEnrolled;
        private bool? _isRequestedEnroll;

        [DataMember(Name = "isEnrolled", EmitDefaultValue = false)]
        public bool? isEnrolled
        {
            get { return _isEnrolled; }
            // Passes EnrollTxt as well, because that label is computed from this flag and has no
            // setter that could raise it.
            set { _isEnrolled = value; OnPropertyChanged(nameof(isEnrolled), nameof(EnrollTxt)); }
        }

        [DataMember(Name = "isRequestedEnroll", EmitDefaultValue = false)]
        public bool? isRequestedEnroll
        {
            get { return _isRequestedEnroll; }
            set { _isRequestedEnroll = value; OnPropertyChanged(nameof(isRequestedEnroll), nameof(EnrollTxt)); }
        }

        [JsonIgnore]
        public string PhotoUrl
        {
            get { return Constants.BASE_IMAGE_URL + Photo; }
        }

        [JsonIgnore]
        public string TitleValue
        {
            get { return Title; }
        }

        [JsonIgnore]
        public string PriceTxt
        {
            // Null when Price is null; otherwise the double's ToString in the current culture,
            // e.g. 1500 gives "1500".
            get { return Price?.ToString(); }
        }

        /// <summary>
        /// isEnrolled takes precedence: true with anything gives "Enrolled"; false or null with
        /// isRequestedEnroll true gives "Request Pending"; any other case, including both null,
        /// gives "Enroll".
        /// </summary>
        [JsonIgnore]
        public string EnrollTxt
        {
            get
            {
                if (isEnrolled == true)
                {
                    return "Enrolled";
                }
                return isRequestedEnroll == true ? "Request Pending" : "Enroll";
            }
        }
    }
}
