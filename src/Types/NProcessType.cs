/*
 * Lists process kinds with fixed numeric values, each marked EnumMember for data contracts. Other
 * stands at 99, apart from the 1–5 run.
 */
using System;
using System.Runtime.Serialization;

namespace ZENMETRA.Monitoring.Types
{
    [DataContract(Name = "NProcessType", Namespace = Namespaces.Monitoring)]
    [Serializable]
    public enum NProcessType
    {
        [EnumMember]
        WinService = 1,
        [EnumMember]
        WAS = 2,
        [EnumMember]
        WebProcess = 3,
        [EnumMember]
        WinDesktop = 4,
        [EnumMember]
        WinNative = 5,
        [EnumMember]
        Other = 99
    }
}
