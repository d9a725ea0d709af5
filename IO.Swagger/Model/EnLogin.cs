/*
 * Signed-in user held by the app. Through BindableModel, bound views are notified when Name or
 * Photo is replaced. Id, RoleId, Email and Key are plain properties that raise no notification.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// The signed-in user
    /// </summary>
    [DataContract]
    public partial class EnLogin : BindableModel
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "RoleId", EmitDefaultValue = false)]
        public int? RoleId { get; set; }

        [DataMember(Name = "Email", EmitDefaultValue = false)]
        public string Email { get; set; }

        [DataMember(Name = "Key", EmitDefaultValue = false)]
        public string Key { get; set; }

        /// <summary>
        /// Backing fields for the two notifying properties.
        /// </summary>
        private string name;
        private string photo;

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged(nameof(Name)); }
        }

        [DataMember(Name = "Photo", EmitDefaultValue = false)]
        public string Photo
        {
            get { return photo; }
            // Also notifies PhotoUrl, since PhotoUrl is built from Photo; the Name setter needs no
            // extra name because nothing here derives from Name.
            set { photo = value; OnPropertyChanged(nameof(Photo), nameof(PhotoUrl)); }
        }

        [JsonIgnore]
        public string PhotoUrl
        {
            // A null Photo still gives the base URL string, not null.
            get { return Constants.BASE_IMAGE_URL + Photo; }
        }
    }
}
