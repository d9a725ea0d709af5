using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// An attachment of a course
    /// </summary>
    [DataContract]
    public partial class EnAttachment2 : EnAttachment
    {
    }
}
