/*
 * Describes one entry of the home menu as a data contract: its id, title, icon, the page type to
 * open and a PageType value.
 */
using NORVAFEN.Enums;
using NORVAFEN.ViewModels;
using System;
using System.Runtime.Serialization;

namespace NORVAFEN.Models
{
    [DataContract]
    public class HomeMenuItem : BaseViewModel
    {
        public HomeMenuItem()
        {
            // New items open HomeDetail unless TargetType is later set to another page type.
            TargetType = typeof(Pages.HomeDetail);
        }
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }
        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title { get; set; }
        [DataMember(Name = "Icon", EmitDefaultValue = false)]
        public string Icon { get; set; }
        [DataMember(Name = "TargetType", EmitDefaultValue = false)]
        public Type TargetType { get; set; }
        [DataMember(Name = "PageType", EmitDefaultValue = false)]
        public PageType PageType { get; set; }
    }
}
