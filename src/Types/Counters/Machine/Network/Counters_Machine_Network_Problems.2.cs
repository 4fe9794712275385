using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Network
{
    /// <summary>
    /// Describes a class that can be used to report on various network problems/stats
    /// </summary>
    public class Counters_Machine_Network_Problems : CountersBase
    {
        /// <summary>
        /// Default internal constructor
        /// </summary>
        internal Counters_Machine_Network_Problems()
        {
            // Each registered method yields a different number of items: the fixed WFP and UDP
            // methods yield one each, while the instance-based ones yield one per instance found.
            this.RegisterCounters(QoSPolicy);
            this.RegisterCounters(WFPv4PacketsDiscarded);
            this.RegisterCounters(WFPv6PacketsDiscarded);
            this.RegisterCounters(UDPv4PacketsDiscarded);
            this.RegisterCounters(UDPv6PacketsDiscarded);
            this.RegisterCounters(TCPv4ConnectionFailReset);
            this.RegisterCounters(TCPv6ConnectionFailReset);
            this.RegisterCounters(NetPacketsReceivedDiscarded);
            this.RegisterCounters(NetPacketsReceivedErrors);
            this.RegisterCounters(NetPacketsOutboundDiscarded);
            this.RegisterCounters(NetPacketsOutboundErrors);
            this.RegisterCounters(MSWinsockBSP);
        }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // The "NetProblems" prefix separates these keys from the TCP keys in the utilization
            // group.
            return "NetProblems";
        }

        /// <summary>
        /// Packets dropped is the number of packets a QoS Policy has dropped
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> QoSPolicy()
        {
            // Here the instance name goes before "_" as a leading key part, which is the reverse
            // of the network utilization keys. Only the two packet-drop counters are kept.
            return GetCountersFromInstances("Network QoS Policy",
                inst => BuildUserKey(Names.QoSPolicy, inst + "_", ""),
                filterName => filterName == "Packets dropped" || filterName == "Packets dropped/sec"
                );
        }

        /// <summary>
        /// Packets Discarded/sec is the number of packets that WFP dropped
        /// </summary>
        /// <returns>WFP packet drop/sec msg</returns>
        public IEnumerable<NCounterItem> WFPv4PacketsDiscarded()
        {
            // One fixed item with an empty instance name, so the result does not depend on which
            // instances exist.
            yield return BuildCounterItem ("WFPv4", "Packets Discarded/sec", "", Names.WFPv4PackDiscard);
        }

        /// <summary>
        /// Packets Discarded/sec is the number of packets that WFP dropped
        /// </summary>
        /// <returns>WFP packet drop/sec msg</returns>
        public IEnumerable<NCounterItem> WFPv6PacketsDiscarded()
        {
            // The IPv6 counterpart of the WFPv4 item, also with an empty instance name.
            yield return BuildCounterItem ("WFPv6", "Packets Discarded/sec", "", Names.WFPv6PackDiscard);
        }

        /// <summary>
        /// Datagrams Received Errors - number of UDP Datagrams that could not be delivered for reasons other than the lack of an application at the destination port.
        /// </summary>
        public IEnumerable<NCounterItem> UDPv4PacketsDiscarded()
        {
            // A single fixed item for UDPv4 datagram receive errors.
            yield return BuildCounterItem ("UDPv4", "Datagrams Received Errors", "", Names.UDPv4PacketsDiscarded);
        }

        /// <summary>
        /// Datagrams Received Errors - number of UDP Datagrams that could not be delivered for reasons other than the lack of an application at the destination port.
        /// </summary>
        public IEnumerable<NCounterItem> UDPv6PacketsDiscarded()
        {
            // A single fixed item for UDPv6, under its own Names member.
            yield return BuildCounterItem ("UDPv6", "Datagrams Received Errors", "", Names.UDPv6PacketsDiscarded);
        }

        /// <summary>
        /// Connections reset is the number of TCP connections that have been closed by the client using a RST
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> TCPv4ConnectionFailReset()
        {
            // Only the two listed counter names are kept. The instance name goes into the leading
            // key part with a "_" before it.
            return GetCountersFromInstances ("TCPv4", 
                inst => BuildUserKey(Names.TCPv4, "_" + inst, ""),
                filterName => filterName == "Connection Failures" || filterName == "Connections Reset");
        }

        /// <summary>
        /// Connections reset is the number of TCP connections that have been closed by the client using a RST
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> TCPv6ConnectionFailReset()
        {
            // Same filter and key layout as TCPv4, applied to the TCPv6 category.
            return GetCountersFromInstances ("TCPv6", 
                inst => BuildUserKey(Names.TCPv6, "_" + inst, ""),
                filterName => filterName == "Connection Failures" || filterName == "Connections Reset");
        }

        /// <summary>
        /// Packets Received Discarded is the number of inbound packets that were chosen to be discarded even though
        /// no errors had been detected to prevent their being deliverable to a higher-layer protocol. One possible reason for discarding such a packet
        /// could be to free up buffer space.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetPacketsReceivedDiscarded()
        {
            // One item per Network Interface instance, with the instance name as the trailing key
            // part.
            return GetDynamicCounters("Network Interface", "Packets Received Discarded",
                inst => BuildUserKey(Names.NetPackReceiveDiscard, "", "_" + inst));
        }

        /// <summary>
        /// Packets Received Errors is the number of inbound packets that contained errors preventing them from being deliverable to a higher-layer protocol
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetPacketsReceivedErrors()
        {
            // One item per adapter for inbound error packets.
            return GetDynamicCounters("Network Interface", "Packets Received Errors",
                inst => BuildUserKey(Names.NetPackReceiveErrors, "", "_" + inst)
            );
        }

        /// <summary>
        /// Packets Outbound Discarded is the number of outbound packets that were chosen to be discarded even
        /// though no errors had been detected to prevent their being transmitted. One possible reason for discarding such a packet
        ///could be to free up buffer space.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetPacketsOutboundDiscarded()
        {
            // One item per adapter for outbound discards.
            return GetDynamicCounters("Network Interface", "Packets Outbound Discarded",
                inst => BuildUserKey(Names.NetPackOutboundDiscarded, "", "_" + inst)
            );
        }

        /// <summary>
        /// Packets Outbound Errors is the number of outbound packets that could not be transmitted because of errors
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetPacketsOutboundErrors()
        {
            // One item per adapter for outbound errors.
            return GetDynamicCounters("Network Interface", "Packets Outbound Errors",
                inst => BuildUserKey(Names.NetPackOutboundErrors, "", "_" + inst)
            );
        }

        /// <summary>
        /// Counters used for estimating traffic load
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> MSWinsockBSP()
        {
            // No filter is passed, so the counters taken from each instance are not narrowed to
            // particular counter names.
            return GetCountersFromInstances ("Microsoft Winsock BSP",
                inst => BuildUserKey(Names.WinsockBSP, "_" + inst, ""));
        }

        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        public enum Names
        {
            /// <summary>
            /// Describes "Packets dropped"
            /// </summary>
            QoSPolicy,
            /// <summary>
            /// Describes "Packets Discarded/sec"
            /// </summary>
            WFPv4PackDiscard,
            /// <summary>
            /// Describes "Packets Discarded/sec"
            /// </summary>
            WFPv6PackDiscard,
            /// <summary>
            /// Describes "Datagrams Received Errors"
            /// </summary>
            UDPv4PacketsDiscarded,
            /// <summary>
            /// Describes "Datagrams Received Errors"
            /// </summary>
            UDPv6PacketsDiscarded,
            /// <summary>
            /// Describes "Packets Received Discarded"
            /// </summary>
            NetPackReceiveDiscard,
            /// <summary>
            /// Describes "Packets Received Errors"
            /// </summary>
            NetPackReceiveErrors,
            /// <summary>
            /// Describes "Packets Outbound Discarded"
            /// </summary>
            NetPackOutboundDiscarded,
            /// <summary>
            /// Describes "Packets Outbound Errors"
            /// </summary>
            NetPackOutboundErrors,
            /// <summary>
            /// Describes "TCPv4 Connection Failure Resets"
            /// </summary>
            TCPv4,
            /// <summary>
            /// Describes "TCPv6 Connection Failure Resets"
            /// </summary>
            TCPv6,
            /// <summary>
            /// Describes "Microsoft Winsock BSP"
            /// </summary>
            WinsockBSP
        }
    }
}
