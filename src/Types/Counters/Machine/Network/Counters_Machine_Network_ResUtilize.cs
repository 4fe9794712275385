/*
 * Builds the network throughput counter set for the machine in the same way as the
 * network-problems set, but under the prefix "NetResUtil". The constructor registers every query
 * method. IP and TCP queries read per-instance counters through GetCountersFromInstances, narrowed
 * by IPFilter or TCPFilter. Network Interface queries each read one named counter through
 * GetDynamicCounters, with null in the filter position. Every key puts the underscore-prefixed
 * instance name in the third BuildUserKey argument.
 */
using System;
using System.Collections.Generic;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Common.Utils.Diagnostics;
using ZENMETRA.Common.Utils.Diagnostics.Counters;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Network
{
    public class Counters_Machine_Network_ResUtilize : CountersBase
    {
        /// <summary>
        /// Private, unlike the public Names enum of the problems set, so these keys are only built
        /// inside this class; TCPv4 and TCPv6 share names with that other enum but belong to a
        /// separate type.
        /// </summary>
        enum Names { IPv4, IPv6, TCPv4, TCPv6, NetBytesReceivedPerSec, NetBytesSentPerSec, NetPacksReceivedPerSec, NetPacksSentPerSec, NetOutputQueueLength }

        /// <summary>
        /// IPFilter keeps the received and sent datagram rates, and TCPFilter keeps the received,
        /// sent and retransmitted segment rates. Each is an exact string comparison, and the v4 and
        /// v6 queries share one filter.
        /// </summary>
        static DynamicFilterHandler
            IPFilter     = delegate(String filterName) { return filterName == "Datagrams Received/sec" || filterName == "Datagrams Sent/sec"; },
            TCPFilter    = delegate(String filterName) { return filterName == "Segments Received/sec" || filterName == "Segments Sent/sec" || filterName == "Segments Retransmitted/sec"; };

        internal Counters_Machine_Network_ResUtilize()
        {
            // Each line passes a method group, so no counters are queried while the object is
            // constructed; the internal constructor limits creation to this assembly.
            RegisterCounters(IPv4DatagramReceiveSend);         // Datagrams Received/sec | Datagrams Sent/sec
            RegisterCounters(IPv6DatagramReceiveSend);         // Datagrams Received/sec | Datagrams Sent/sec
            RegisterCounters(TCPv4SegmentReceivedSentRetransmitted);           // Segments Received/sec | Segments Sent/sec | Segments Retransmitted/sec
            RegisterCounters(TCPv6SegmentReceivedSentRetransmitted);           // Segments Received/sec | Segments Sent/sec | Segments Retransmitted/sec
            RegisterCounters(NetBytesReceivedPerSec);      // Bytes Received/sec::Network Interface
            RegisterCounters(NetBytesSentPerSec);          // Bytes Sent/sec::Network Interface
            RegisterCounters(NetPacksReceivedPerSec);      // Packets Received/sec::Network Interface
            RegisterCounters(NetPacksSentPerSec);          // Packets Sent/sec::Network Interface
            RegisterCounters(NetOutputQueueLength);    // Output Queue Length::Network Interface
        }

        protected override string UserKeyPrefix() { return "NetResUtil"; }

        public IEnumerable<NCounterItem> IPv4DatagramReceiveSend()
        {
            return GetCountersFromInstances("IPv4", delegate(string inst) { return BuildUserKey(Names.IPv4, "", "_" + inst); }, IPFilter);
        }

        public IEnumerable<NCounterItem> IPv6DatagramReceiveSend()
        {
            return GetCountersFromInstances("IPv6", delegate(string inst) { return BuildUserKey(Names.IPv6, "", "_" + inst); }, IPFilter);
        }

        public IEnumerable<NCounterItem> TCPv4SegmentReceivedSentRetransmitted()
        {
            // The same TCPFilter is applied to TCPv4 and TCPv6, so adding a name to it changes
            // both groups.
            return GetCountersFromInstances("TCPv4", delegate(string inst) { return BuildUserKey(Names.TCPv4, "", "_" + inst); }, TCPFilter);
        }

        public IEnumerable<NCounterItem> TCPv6SegmentReceivedSentRetransmitted()
        {
            return GetCountersFromInstances("TCPv6", delegate(string inst) { return BuildUserKey(Names.TCPv6, "", "_" + inst); }, TCPFilter);
        }

        public IEnumerable<NCounterItem> NetBytesReceivedPerSec()
        {
            return GetDynamicCounters("Network Interface", "Bytes Received/sec", delegate(string inst) { return BuildUserKey(Names.NetBytesReceivedPerSec, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> NetBytesSentPerSec()
        {
            return GetDynamicCounters("Network Interface", "Bytes Sent/sec", delegate(string inst) { return BuildUserKey(Names.NetBytesSentPerSec, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> NetPacksReceivedPerSec()
        {
            return GetDynamicCounters("Network Interface", "Packets Received/sec", delegate(string inst) { return BuildUserKey(Names.NetPacksReceivedPerSec, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> NetPacksSentPerSec()
        {
            return GetDynamicCounters("Network Interface", "Packets Sent/sec", delegate(string inst) { return BuildUserKey(Names.NetPacksSentPerSec, "", "_" + inst); }, null);
        }

        public IEnumerable<NCounterItem> NetOutputQueueLength()
        {
            // Output Queue Length is a length, not a per-second rate, yet it is gathered the same
            // way as the rate counters above.
            return GetDynamicCounters("Network Interface", "Output Queue Length", delegate(string inst) { return BuildUserKey(Names.NetOutputQueueLength, "", "_" + inst); }, null);
        }
    }
}
