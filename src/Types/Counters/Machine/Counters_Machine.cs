/*
 * Groups the machine-level counter sets for processor, memory, physical and logical disk,
 * file-system activity, network utilization and network problems under one object, whose
 * properties are set only at construction.
 */
using System;

using ZENMETRA.Monitoring.Types.Counters.Machine.Disk;
using ZENMETRA.Monitoring.Types.Counters.Machine.Network;

namespace ZENMETRA.Monitoring.Types.Counters.Machine
{
  public class Counters_Machine
  {
    /// <summary>
    /// Internal, so only this assembly creates it, and each set's constructor runs here once.
    /// </summary>
    internal Counters_Machine()
    {
      Processor = new Counters_Machine_Processor();
      Memory = new Counters_Machine_Memory();
      DiskPhysical = new Counters_Machine_PhysicalDisk();
      DiskLogical = new Counters_Machine_LogicalDisk();
      FileSysActivity = new Counters_Machine_FileSysDiskActivity();
      NetResourceUtilize = new Counters_Machine_Network_ResUtilize();
      NetProblems = new Counters_Machine_Network_Problems();
    }

    public Counters_Machine_Processor Processor { get; private set; }
    public Counters_Machine_Memory Memory { get; private set; }
    public Counters_Machine_PhysicalDisk DiskPhysical { get; private set; }
    public Counters_Machine_LogicalDisk DiskLogical { get; private set; }
    public Counters_Machine_FileSysDiskActivity FileSysActivity { get; private set; }
    public Counters_Machine_Network_ResUtilize NetResourceUtilize { get; private set; }
    public Counters_Machine_Network_Problems NetProblems { get; private set; }
  }
}
