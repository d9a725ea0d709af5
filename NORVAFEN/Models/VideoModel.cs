/*
 * Serializable record of a video's URL and name, where null values are left out of the output
 * because EmitDefaultValue is false.
 */
using System.Runtime.Serialization;

namespace NORVAFEN.Models
{
    [DataContract]
    public class VideoModel
    {
        public VideoModel()
        {
        }

        [DataMember(Name = "Url", EmitDefaultValue = false)]
        public string Url
        {
            get;
            set;
        }
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name
        {
            get;
            set;
        }
    }

}
