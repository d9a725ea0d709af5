/*
 * Promo code with an id, an IsPercent flag and a Value. The class only holds these values and
 * computes no discount.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Model;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A promo code
    /// </summary>
    [DataContract]
    public partial class EnPromoCode
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int? Id { get; set; }

        [DataMember(Name = "IsPercent", EmitDefaultValue = false)]
        public bool? IsPercent { get; set; }

        [DataMember(Name = "Value", EmitDefaultValue = false)]
        public double? Value { get; set; }
    }
}
