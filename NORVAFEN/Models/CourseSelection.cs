/*
 * Serializable course choice holding a name, an optional id, a selected flag and an expiry time;
 * the selected flag and expiry report each change through the base class's OnPropertychnaged,
 * while name and id change without notice.
 */
using System;
using System.Runtime.Serialization;
using NORVAFEN.ViewModels;


namespace NORVAFEN.Models
{
    [DataContract]
    public class CourseSelection : BaseViewModel
    {
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }


        /// <summary>
        /// Nullable so a course can lack an id; a null id is omitted when serialized.
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        private bool _isSelected;

        [DataMember(Name = "IsSelected", EmitDefaultValue = false)]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {

                _isSelected = value;

                OnPropertychnaged("IsSelected");
            }
        }
        private DateTime _expiry;

        [DataMember(Name = "Expiry", EmitDefaultValue = false)]
        public DateTime Expiry
        {
            get
            {
                return _expiry;
            }
            set
            {

                _expiry = value;

                OnPropertychnaged("Expiry");
            }
        }
    }
}
