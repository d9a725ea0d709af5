/*
 * Serializable course entry with a name, a count and a checked flag; only the checked flag reports
 * changes, through the base class's OnPropertychnaged.
 */
using System.Runtime.Serialization;
using NORVAFEN.ViewModels;
using Xamarin.Forms;
namespace NORVAFEN.Models
{
    [DataContract]
    public class CourseModel : BaseViewModel
    {
        public CourseModel()
        {

        }
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a count of 0 is left out of the serialized data entirely.
        /// </summary>
        [DataMember(Name = "Count", EmitDefaultValue = false)]
        public int Count { get; set; }

        private bool isChecked;
        [DataMember(Name = "IsChecked", EmitDefaultValue = false)]
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertychnaged("IsChecked");
            }
        }
    }
}
