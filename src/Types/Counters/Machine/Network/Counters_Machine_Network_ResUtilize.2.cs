using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Network
{
    /// <summary>
    /// Describes a class that can be used to report on NIC utilization. Is Datagram counters, Segment counters, etc for IPv4, IPv6 ETC
    /// </summary>
    public class Counters_Machine_Network_ResUtilize : CountersBase
    {
        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        private enum Names
        {
            /// <summary>
            /// "IPv4" CountersBase.RegisterCountersHandler
            /// </summary>
            IPv4,
            /// <summary>
            /// "IPv6" CountersBase.RegisterCountersHandler
            /// </summary>
            IPv6,
            /// <summary>
            /// "TCPv4" CountersBase.RegisterCountersHandler
            /// </summary>
            TCPv4,
            /// <summary>
            /// "TCPv6" CountersBase.RegisterCountersHandler
            /// </summary>
            TCPv6,
            /// <summary>
            /// "NetBytesReceived/sec" CountersBase.RegisterCountersHandler
            /// </summary>
            NetBytesReceivedPerSec,
            /// <summary>
            /// "NetBytesSentPerSec" CountersBase.RegisterCountersHandler
            /// </summary>
            NetBytesSentPerSec,
            /// <summary>
            /// "NetPacksReceivedPerSec" CountersBase.RegisterCountersHandler
            /// </summary>
            NetPacksReceivedPerSec,
            /// <summary>
            /// "NetPacksSentPerSec" CountersBase.RegisterCountersHandler
            /// </summary>
            NetPacksSentPerSec,
            /// <summary>
            /// "NetOutputQueueLength" CountersBase.RegisterCountersHandler
            /// </summary>
            NetOutputQueueLength
        }

        /// <summary>
        /// Default internal constructor
        /// </summary>
        internal Counters_Machine_Network_ResUtilize()
        {
            // Each of these methods expands to one item per counter instance present on the
            // machine, so the number of registered items depends on the adapters and protocol
            // instances that exist.
            this.RegisterCounters(IPv4DatagramReceiveSend);
            this.RegisterCounters(IPv6DatagramReceiveSend);
            this.RegisterCounters(TCPv4SegmentReceivedSentRetransmitted);
            this.RegisterCounters(TCPv6SegmentReceivedSentRetransmitted);
            this.RegisterCounters(NetBytesReceivedPerSec);
            this.RegisterCounters(NetBytesSentPerSec);
            this.RegisterCounters(NetPacksReceivedPerSec);
            this.RegisterCounters(NetPacksSentPerSec);
            this.RegisterCounters(NetOutputQueueLength);
        }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // Keys in this class begin with "NetResUtil", which keeps them apart from the
            // "NetProblems" keys built on the same Names member identifiers.
            return "NetResUtil";
        }

        /// <summary>
        /// Datagrams/sec is the rate at which IP datagrams are sent or received by the computer on behalf of user processes. It is the sum of 
        /// datagrams sent/sec and datagrams received/sec. (described also as a collection of 2 counters: a Datagram Received counter and a
        /// Datagram Sent Counter)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> IPv4DatagramReceiveSend()
        {
            // Only the two listed counter names are kept from the IPv4 category. Each instance
            // name is appended after "_" so that every instance gets its own key.
            return GetCountersFromInstances("IPv4", 
                inst => BuildUserKey(Names.IPv4, "", "_" + inst),
                filterName => filterName == "Datagrams Received/sec" || filterName == "Datagrams Sent/sec");
        }

        /// <summary>
        /// Datagrams/sec is the rate at which IP datagrams are sent or received by the computer on behalf of user processes. It is the sum of 
        /// datagrams sent/sec and datagrams received/sec. (described also as a collection of 2 counters: a Datagram Received counter and a
        /// Datagram Sent Counter)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> IPv6DatagramReceiveSend()
        {
            // Same filter as IPv4, applied to the IPv6 category and keyed with Names.IPv6.
            return GetCountersFromInstances("IPv6", 
                inst => BuildUserKey(Names.IPv6, "", "_" + inst),
                filterName => filterName == "Datagrams Received/sec" || filterName == "Datagrams Sent/sec");
        }

        /// <summary>
        /// Segments/sec rate at which TCP segments are sent or received using the TCP protocol
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> TCPv4SegmentReceivedSentRetransmitted()
        {
            // Three counter names pass the filter: received, sent and retransmitted segments. Any
            // other TCPv4 counter is dropped.
            return GetCountersFromInstances("TCPv4", 
                inst => BuildUserKey(Names.TCPv4, "", "_" + inst),
                filterName => filterName == "Segments Received/sec" || filterName == "Segments Sent/sec" || filterName == "Segments Retransmitted/sec");
        }

        /// <summary>
        /// Segments/sec rate at which TCP segments are sent or received using the TCP protocol
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> TCPv6SegmentReceivedSentRetransmitted()
        {
            // This applies the same three-name filter to TCPv6.
            return GetCountersFromInstances("TCPv6", 
                inst => BuildUserKey(Names.TCPv6, "", "_" + inst),
                filterName => filterName == "Segments Received/sec" || filterName == "Segments Sent/sec" || filterName == "Segments Retransmitted/sec");
        }

        /// <summary>
        /// Bytes Received/sec - the rate at which bytes are received over each network adapter, including framing characters
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetBytesReceivedPerSec()
        {
            // One item is built per Network Interface instance. The instance name follows "_" in
            // the key, so two adapters yield two distinct keys.
            return GetDynamicCounters("Network Interface", "Bytes Received/sec",
                inst => BuildUserKey(Names.NetBytesReceivedPerSec, "", "_" + inst)
            );
        }

        /// <summary>
        /// Bytes Sent/sec - the rate at which bytes are sent over each network adapter, including framing characters
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetBytesSentPerSec()
        {
            // Like the received-bytes counter, this gives one item per adapter, keyed by
            // Names.NetBytesSentPerSec.
            return GetDynamicCounters("Network Interface", "Bytes Sent/sec",
                inst => BuildUserKey(Names.NetBytesSentPerSec, "", "_" + inst)
            );
        }

        /// <summary>
        /// Packets Received/sec - the rate at which packets are received on the network interface
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetPacksReceivedPerSec()
        {
            // Received packets per adapter, with the adapter's instance name as the key suffix.
            return GetDynamicCounters("Network Interface", "Packets Received/sec",
                inst => BuildUserKey(Names.NetPacksReceivedPerSec, "", "_" + inst)
            );
            
        }

        /// <summary>
        /// Packets Sent/sec - the rate at which packets are sent on the network interface
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetPacksSentPerSec()
        {
            // Sent packets per adapter, keyed the same way as the other interface counters.
            return GetDynamicCounters("Network Interface", "Packets Sent/sec",
                inst => BuildUserKey(Names.NetPacksSentPerSec, "", "_" + inst)
            );
        }

        /// <summary>
        /// Output Queue Length - length of the output packet queue (in packets). If this is >2, then there are delays and bottlenecks to be dealt with
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> NetOutputQueueLength()
        {
            // This is a queue length rather than a rate, with one item per adapter.
            return GetDynamicCounters("Network Interface", "Output Queue Length",
                inst => BuildUserKey(Names.NetOutputQueueLength, "", "_" + inst));
        }
    }
}
