/*
 * Data-contract model that pairs an app's display name and package name with a suspicion level,
 * all set through the constructor and serialized under fixed member names.
 */
using System.Runtime.Serialization;
using NORVAFEN.Enums;

namespace NORVAFEN.Models
{
    [DataContract]
    public class SuspiciousApp
    {
        public SuspiciousApp(string appName, string packageName, SuspeciousType suspeciousType)
        {
            AppName = appName;
            PackageName = packageName;
            SuspeciousType = suspeciousType;
        }



        #region -- Public Properties --

        [DataMember(Name = "AppName", EmitDefaultValue = false)]
        public string AppName { get; set; }

        [DataMember(Name = "PackageName", EmitDefaultValue = false)]
        public string PackageName { get; set; }

        /// <summary>
        /// Because EmitDefaultValue is false, High, the enum's zero value, is left out when
        /// serialized.
        /// </summary>
        [DataMember(Name = "SuspeciousType", EmitDefaultValue = false)]
        public SuspeciousType SuspeciousType { get; set; }

        #endregion
    }
}
