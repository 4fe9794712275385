/*
 * Defines the processor counter set with three handlers. Each handler yields one item for a
 * Processor-category counter on the _Total instance, and every key starts with "Processor".
 */
using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine
{
  public class Counters_Machine_Processor : CountersBase
  {
    internal Counters_Machine_Processor()
    {
      // Registration order sets the order in AllCounters: Usage, then Interrupts, then DPCsQueued.
      RegisterCounters(Usage);
      RegisterCounters(Interrupts);
      RegisterCounters(DPCsQueued);
    }

    protected override string UserKeyPrefix()
    {
      return "Processor";
    }

    /// <summary>
    /// Enum names become the key suffixes, so Names.Interrupts gives "Processor_Interrupts".
    /// </summary>
    public enum Names
    {
      Usage,
      Interrupts,
      DPCsQueued
    }

    public IEnumerable<NCounterItem> Usage()
    {
      // Because this is an iterator, the item and its key are built only when enumerated, and each
      // enumeration creates a new one.
      yield return new NCounterItem
                  {
                    Category = "Processor",
                    Name = "% Processor Time",
                    Instance = "_Total",
                    UserKey = BuildUserKey(Names.Usage)
                  };
    }

    public IEnumerable<NCounterItem> Interrupts()
    {
      yield return new NCounterItem
                  {
                    Category = "Processor",
                    Name = "Interrupts/sec",
                    Instance = "_Total",
                    UserKey = BuildUserKey(Names.Interrupts)
                  };
    }

    public IEnumerable<NCounterItem> DPCsQueued()
    {
      yield return new NCounterItem
                  {
                    Category = "Processor",
                    Name = "DPCs Queued/sec",
                    Instance = "_Total",
                    UserKey = BuildUserKey(Names.DPCsQueued)
                  };
    }
  }
}
