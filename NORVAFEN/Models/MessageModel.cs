/*
 * Data contract for a single message with its numeric id, text and timestamp. Default values are
 * left out when it is serialized.
 */
using System;
namespace NORVAFEN.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MessageModel
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }
        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(Name = "Date", EmitDefaultValue = false)]
        public DateTime Date { get; set; }
    }
}
