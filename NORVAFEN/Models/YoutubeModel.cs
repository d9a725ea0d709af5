/*
 * Data contracts for a streaming response: a list of formats, each of which carries only a url
 * string.
 */
namespace NORVAFEN.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class Format
    {
        [DataMember(Name = "url", EmitDefaultValue = false)]
        public string url { get; set; }
    }

    [DataContract]
    public class StreamingData
    {
        [DataMember(Name = "formats", EmitDefaultValue = false)]
        public IList<Format> formats { get; set; }
    }
}
