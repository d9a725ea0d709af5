/*
 * Represents a selectable language option whose font depends on whether it is the selected one.
 */
namespace NORVAFEN.Models
{
    using System.Runtime.Serialization;
    using Xamarin.Forms;

    [DataContract]
    public class LanguageModel
    {
        public LanguageModel() { }

        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }
        [DataMember(Name = "FontFamily", EmitDefaultValue = false)]
        public OnPlatform<string> FontFamily
        {
            get
            {
                // Computed on each read. It returns the "SUB" application resource when selected
                // and "SU" otherwise, and casts both to OnPlatform<string>.
                if (IsSelected)
                    return (OnPlatform<string>)Application.Current.Resources["SUB"];
                else
                    return (OnPlatform<string>)Application.Current.Resources["SU"];
            }
        }
        [DataMember(Name = "IsSelected", EmitDefaultValue = false)]
        public bool IsSelected { get; set; }
    }
}
