/*
 * Builds the network-problem counter set for the machine. The constructor hands every query method
 * below to RegisterCounters, and each method describes one group of counters by category, counter
 * name and a key built from a Names value. Per-instance groups go through GetCountersFromInstances
 * with an optional name filter, Network Interface counters go through GetDynamicCounters, and the
 * fixed single counters are yielded by BuildCounterItem. The static filter delegates are shared by
 * all instances of the class and hold no state.
 */
using System;
using System.Collections.Generic;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Common.Utils.Diagnostics;
using ZENMETRA.Common.Utils.Diagnostics.Counters;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Network
{
    public class Counters_Machine_Network_Problems : CountersBase
    {
        /// <summary>
        /// Key identifiers passed to BuildUserKey and BuildCounterItem, one value per counter
        /// group; TCPv4 and TCPv6 each cover both counters that their filter admits.
        /// </summary>
        public enum Names
        {
            QoSPolicy, 
            WFPv4PackDiscard, WFPv6PackDiscard,
            UDPv4PacketsDiscarded, UDPv6PacketsDiscarded,
            NetPackReceiveDiscard, NetPackReceiveErrors,
            NetPackOutboundDiscarded, NetPackOutboundErrors,
            TCPv4, TCPv6,
            WinsockBSP
        }

        /// <summary>
        /// Each filter returns true only for an exact, case-sensitive match on one of its listed
        /// counter names; for example "Packets dropped" passes QosFilter while "Packets Dropped"
        /// does not. TCPv4Filter and TCPv6Filter accept the same two names.
        /// </summary>
        static DynamicFilterHandler
            QosFilter  = delegate(String filterName) { return filterName == "Packets dropped" || filterName == "Packets dropped/sec"; },
            TCPv4Filter = delegate(String filterName) { return filterName == "Connection Failures" || filterName == "Connections Reset"; },
            TCPv6Filter = delegate(String filterName) { return filterName == "Connection Failures" || filterName == "Connections Reset"; };

        internal Counters_Machine_Network_Problems()
        {
            // Each call passes a method group, so none of the query methods runs at this point.
            RegisterCounters(QoSPolicy);

            //'WFPv4*' counters....
            RegisterCounters(WFPv4PacketsDiscarded);   // Packets Discarded/sec::WFPv4
            
            //'WFPv6*' counters....
            RegisterCounters(WFPv6PacketsDiscarded);   // Packets Discarded/sec::WFPv6

            //UDPv4...
            RegisterCounters(UDPv4PacketsDiscarded);   // Datagrams Received Errors

            //UDPv6...
            RegisterCounters(UDPv6PacketsDiscarded);   // Datagrams Received Errors

            //Low-Level Networking Troubles....
            RegisterCounters(TCPv4ConnectionFailReset);   // Connection Failures ::TCPv4:: and Connections Reset::TCPv4
            RegisterCounters(TCPv6ConnectionFailReset);  // Connection Failures ::TCPv6:: and Connections Reset::TCPv6
            RegisterCounters(NetPacketsReceivedDiscarded);     // Packets Received Discarded::Network Interface
            RegisterCounters(NetPacketsReceivedErrors);        // Packets Received Errors::Network Interface
            RegisterCounters(NetPacketsOutboundDiscarded);    // Packets Outbound Discarded::Network Interface
            RegisterCounters(NetPacketsOutboundErrors);       // Packets Outbound Errors::Network Interface
            RegisterCounters(MSWinsockBSP);        // Dropped Datagrams/sec, Rejected Connections/sec::Microsoft Winsock BSP
        }

        protected override string UserKeyPrefix() { return "NetProblems"; }

        public IEnumerable<NCounterItem> QoSPolicy()
        {
            // The instance name is followed by an underscore and placed in the second BuildUserKey
            // argument. The TCP and Winsock keys instead put the underscore before the instance
            // name, and the Network Interface keys put it in the third argument.
            return GetCountersFromInstances("Network QoS Policy", delegate(String inst) { return BuildUserKey(Names.QoSPolicy, inst + "_", ""); }, QosFilter);            
        }

        public IEnumerable<NCounterItem> WFPv4PacketsDiscarded()
        {
            // As an iterator, this body runs only when the result is enumerated, and
            // BuildCounterItem is called again on every enumeration.
            yield return BuildCounterItem("WFPv4", "Packets Discarded/sec", "", Names.WFPv4PackDiscard);
        }

        public IEnumerable<NCounterItem> WFPv6PacketsDiscarded()
        {
            yield return BuildCounterItem("WFPv6", "Packets Discarded/sec", "", Names.WFPv6PackDiscard);
        }

        public IEnumerable<NCounterItem> UDPv4PacketsDiscarded()
        {
            yield return BuildCounterItem("UDPv4", "Datagrams Received Errors", "", Names.UDPv4PacketsDiscarded);             // Datagrams Received Errors
        }

        public IEnumerable<NCounterItem> UDPv6PacketsDiscarded()
        {
            yield return BuildCounterItem("UDPv6", "Datagrams Received Errors", "", Names.UDPv6PacketsDiscarded);             // Datagrams Received Errors
        }

        public IEnumerable<NCounterItem> TCPv4ConnectionFailReset()
        {
            // TCPv4Filter narrows the TCPv4 category to its failure and reset counters.
            return GetCountersFromInstances("TCPv4", delegate(String inst) { return BuildUserKey(Names.TCPv4, "_" + inst, ""); }, TCPv4Filter);
        }

        public IEnumerable<NCounterItem> TCPv6ConnectionFailReset()
        {
            return GetCountersFromInstances("TCPv6", delegate(String inst) { return BuildUserKey(Names.TCPv6, "_" + inst, ""); }, TCPv6Filter);
        }

        public IEnumerable<NCounterItem> NetPacketsReceivedDiscarded()
        {
            // The last argument is null here and for MSWinsockBSP, where the QoS and TCP queries
            // pass one of the static filters.
            return GetDynamicCounters("Network Interface", "Packets Received Discarded", delegate(string inst) { return BuildUserKey(Names.NetPackReceiveDiscard, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> NetPacketsReceivedErrors()
        {
            return GetDynamicCounters("Network Interface", "Packets Received Errors", delegate(string inst) { return BuildUserKey(Names.NetPackReceiveErrors, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> NetPacketsOutboundDiscarded()
        {
            return GetDynamicCounters("Network Interface", "Packets Outbound Discarded", delegate(string inst) { return BuildUserKey(Names.NetPackOutboundDiscarded, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> NetPacketsOutboundErrors()
        {
            return GetDynamicCounters("Network Interface", "Packets Outbound Errors", delegate(string inst) { return BuildUserKey(Names.NetPackOutboundErrors, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> MSWinsockBSP()
        {
            return GetCountersFromInstances("Microsoft Winsock BSP", delegate(String inst) { return BuildUserKey(Names.WinsockBSP, "_" + inst, ""); }, null);
        }
    }
}
