using ZENMETRA.Monitoring.Counters;
using ZENMETRA.Monitoring.Types.Counters.Process;
using ZENMETRA.Monitoring.Types.Settings;
using System.Diagnostics;
using System.Collections.Generic;
using System;

namespace ZENMETRA.Monitoring.Types.Providers
{
    /// <summary>
    /// Builds per-process counters, choosing each group from ProcessInfoSettings.
    /// </summary>
    public abstract class DefaultProcessInfoProvider : DefaultInfoProvider
    {  
        /// <summary>
        /// The flags are read each time counters are enumerated, so changes to these settings show
        /// up on the next read; a null value throws there.
        /// </summary>
        public ProcessInfoSettings fSettings;


        protected Counters_Process_Common Process { get; private set; }

        protected virtual bool UseIODataCounters { get { return fSettings.UseIODataCounters; } }

        protected virtual bool UseIOReadCounters { get { return fSettings.UseIOReadCounters; } }

        protected virtual bool UseIOWriteCounters { get { return fSettings.UseIOWriteCounters; } }

        protected virtual bool UseThreadHandleCounters { get { return fSettings.UseThreadHandleCounters; } }

        protected virtual bool UsePeakMemoryCounters { get { return fSettings.UsePeakMemoryCounters; } }

        protected virtual bool UseUsedMemoryCounters { get { return fSettings.UseUsedMemoryCounters; } }

        protected virtual bool UseProcessorPercentageCounters { get { return fSettings.UseProcessorPercentageCounters; } }

        /// <summary>
        /// Falls back to default settings: processor percentage and used memory only.
        /// </summary>
        public DefaultProcessInfoProvider() : this(new ProcessInfoSettings())
        {
        }

        public DefaultProcessInfoProvider(ProcessInfoSettings settings) : base()
        {
            this.fSettings = settings;
        }

        /// <summary>
        /// Iterator: nothing runs, not even the lazy setup, until the result is enumerated, and
        /// each enumeration reads the flags again.
        /// </summary>
        protected override IEnumerable<NCounterItem> getCounters()
        {
            // Without a prior InitCounters call, the counters follow the current process.
            if (Common.Utils.Extensions.CommonExtensions.NotAssigned(this.Process))
            {
                InitCountersForCurrentProcess();
            }


            if (UseProcessorPercentageCounters)
            {
                yield return this.Process.Processor_Percentage();
            }

            if (UseUsedMemoryCounters)
            {
                yield return this.Process.UsedMemory_InKB();
            }

            // Each enabled group except processor and used memory yields a pair of counters.
            if (UsePeakMemoryCounters)
            {
                yield return this.Process.VirtualMemoryPeak_InKB();
                yield return this.Process.PageFilePeak_InKB();
            }

            if (UseThreadHandleCounters)
            {
                yield return this.Process.Thread_Count();
                yield return this.Process.Handle_Count();
            }

            if (UseIODataCounters)
            {
                yield return this.Process.IO.DataBytes_PerSec();
                yield return this.Process.IO.DataOperation_PerSec();
            }

            if (UseIOReadCounters)
            {
                yield return this.Process.IO.ReadBytes_PerSec();
                yield return this.Process.IO.ReadOperation_PerSec();
            }

            if (UseIOWriteCounters)
            {
                yield return this.Process.IO.WriteBytes_PerSec();
                yield return this.Process.IO.WriteOperation_PerSec();
            }
        }

        protected override void Internal_InitCounters(Process destProcess)
        {
            this.Process = new Counters_Process_Common(destProcess);
        }        

        /// <summary>
        /// Sealed and constant, so every process provider shares one identity.
        /// </summary>
        public sealed override Guid ProviderUID
        {
            get { return new Guid("EA186779-EF36-4605-9C0F-29828108B232"); }
        }
    }
}
