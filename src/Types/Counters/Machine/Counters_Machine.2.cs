using ZENMETRA.Monitoring.Types.Counters.Machine.Disk;
using ZENMETRA.Monitoring.Types.Counters.Machine.Network;

namespace ZENMETRA.Monitoring.Types.Counters.Machine
{
    /// <summary>
    /// Describes a class that provides machine wide counters for the running operating system, ie: (Processor counter usage) or (Network stats)
    /// </summary>
    public class Counters_Machine
    {
        /// <summary>
        /// Default internal constructor.
        /// </summary>
        internal Counters_Machine()
        {
            // All groups are created eagerly here, and each group's constructor performs its own
            // counter registration. Building this class therefore triggers registration for every
            // group.
            this.Processor = new Counters_Machine_Processor();
            this.Memory = new Counters_Machine_Memory();
            // The physical and logical disk groups are separate classes with their own key
            // prefixes, so the same drive can appear under both without key clashes.
            this.DiskPhysical = new Counters_Machine_PhysicalDisk();
            this.DiskLogical = new Counters_Machine_LogicalDisk();
            this.FileSysActivity = new Counters_Machine_FileSysDiskActivity();
            // The network utilization and network problem groups use different prefixes,
            // "NetResUtil" and "NetProblems", which keeps their TCP-based keys apart.
            this.NetResourceUtilize = new Counters_Machine_Network_ResUtilize();
            this.NetProblems = new Counters_Machine_Network_Problems();
        }

        /// <summary>
        /// Accessor to the describe the Processor Counters available
        /// </summary>
        public Counters_Machine_Processor Processor { get; private set; }

        /// <summary>
        /// Accessor to the describe the Memory counters available
        /// </summary>
        public Counters_Machine_Memory Memory { get; private set; }

        /// <summary>
        /// Accessor to the describe the Disk-PhysicalDisk counters available
        /// </summary>
        public Counters_Machine_PhysicalDisk DiskPhysical { get; private set; }

        /// <summary>
        /// Accessor to the describe the Disk-LogicalDisk counters available
        /// </summary>
        public Counters_Machine_LogicalDisk DiskLogical { get; private set; }

        /// <summary>
        /// Accessor to the describe the Disk-FileSysDiskActivity counters available
        /// </summary>
        public Counters_Machine_FileSysDiskActivity FileSysActivity { get; private set; }

        /// <summary>
        /// Accessor to the describe the Network Resource Utilization counters available
        /// </summary>
        public Counters_Machine_Network_ResUtilize NetResourceUtilize { get; private set; }

        /// <summary>
        /// Accessor to the describe the Network Problems/Stats counters available
        /// </summary>
        public Counters_Machine_Network_Problems NetProblems { get; private set; }
    }
}
