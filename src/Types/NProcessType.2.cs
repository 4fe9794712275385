using System;
using System.Runtime.Serialization;

namespace ZENMETRA.Monitoring.Types
{
    /// <summary>
    /// The contract name and namespace are part of the serialized form. Renaming either, or
    /// removing an EnumMember, breaks peers that use the existing contract. No member is 0, so
    /// default(NProcessType) is not a named value.
    /// </summary>
    [Serializable()]
    [DataContract(Name = "NProcessType", Namespace = "http://www.vendor.example/ZENMETRA/Monitoring/")]
    public enum NProcessType
    {
        /// <summary>
        /// Windows service process
        /// </summary>
        [EnumMember] WinService = 1,

        /// <summary>
        /// Web activation service hosted process
        /// </summary>
        [EnumMember] WAS = 2,

        /// <summary>
        /// Web process
        /// </summary>
        [EnumMember] WebProcess = 3,

        /// <summary>
        /// Win desktop application process
        /// </summary>
        [EnumMember] WinDesktop = 4,

        /// <summary>
        /// Win native app
        /// </summary>
        [EnumMember] WinNative = 5,

        /// <summary>
        /// Other
        /// </summary>
        [EnumMember] Other = 99
    }
}
