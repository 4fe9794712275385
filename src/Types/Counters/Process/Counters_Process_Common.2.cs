using System;
using System.Diagnostics;
using ZENMETRA.Common.Utils.Diagnostics.Counters;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Process
{
    /// <summary>
    /// Counter class for monitoring Process runtime stats
    /// </summary>
    public class Counters_Process_Common : Counters_Process_Base
    {
        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        public enum Names
        {
            /// <summary>
            /// Describes "Handle Count"
            /// </summary>
            HandleCount,
            /// <summary>
            /// Describes "Thread Count"
            /// </summary>
            ThreadCount,
            /// <summary>
            /// Describes "Memory Usage"
            /// </summary>
            MemoryUsage,
            /// <summary>
            /// Describes "Cpu Usage"
            /// </summary>
            CpuUsage

        }

        /// <summary>
        /// Default internal constructor.
        /// </summary>
        /// <param name="destProcess">Process instance that describes the process that the counter types in this type originate from</param>
        internal Counters_Process_Common(System.Diagnostics.Process destProcess) : base(destProcess)
        {
            // The IO group is built on the same process, so both groups resolve the same counter
            // instance. Each group caches that name separately.
            this.IO = new Counters_Process_IO(destProcess);
        }


        /// <summary>
        /// Process IOruntime stats
        /// </summary>
        public Counters_Process_IO IO { get; private set; }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // This prefix separates these keys from the "ProcessIO" keys of the nested IO group.
            return "Process";
        }

        /// <summary>
        /// Gets process counter for an number of of handles it is using
        /// </summary>
        /// <returns>An instance of NCounterItem to describe the performance counter</returns>
        public NCounterItem Handle_Count()
        {
            // There is no result or format callback, so the raw handle count is published as is.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "Handle Count",
                Instance = this.GetCounterInstanceName(),
                UserKey = BuildUserKey(Names.HandleCount)
            };
        }
        /// <summary>
        /// Gets process counter for an number of of threads it is using
        /// </summary>
        /// <returns>An instance of NCounterItem to describe the performance counter</returns>
        public NCounterItem Thread_Count()
        {
            // The raw thread count is published without conversion or unit text.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "Thread Count",
                Instance = this.GetCounterInstanceName(),
                UserKey = BuildUserKey(Names.ThreadCount)
            };
        }

        /// <summary>
        /// Gets the process memory size in KB that is in use by the process.
        /// </summary>
        /// <remarks>We use the perf counter "Working Set", and on callback, we describe the counter value in KB</remarks>
        /// <returns>An instance of NCounterItem to describe the performance counter</returns>
        public NCounterItem UsedMemory_InKB()
        {
            // "Working Set" is reported in bytes and converted to KB before formatting. For
            // example, 2097152 bytes becomes 2048 KB.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "Working Set",
                Instance = this.GetCounterInstanceName(),
                ResultCallback = (counterValue) => counterValue / 1024,
                ResultFormatCallback = (callbackValue) => callbackValue + " KB",
                UserKey = BuildUserKey(Names.MemoryUsage)
            };
        }

        /// <summary>
        /// The maximum number of bytes of virtual memory that the process has used at any one time in KB
        /// </summary>
        /// <remarks>We use the perf counter "Virtual Bytes Peak", and on callback, we describe the counter value in KB</remarks>
        /// <returns>An instance of NCounterItem to describe the performance counter</returns>
        public NCounterItem VirtualMemoryPeak_InKB()
        {
            // This shares Names.MemoryUsage with the working-set counter. The extra "Virtual" and
            // "Peak" parts are the only thing keeping its key distinct.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "Virtual Bytes Peak",
                Instance = this.GetCounterInstanceName(),
                ResultCallback = (counterValue) => counterValue / 1024,
                ResultFormatCallback = (callbackValue) => callbackValue + " KB",
                UserKey = BuildUserKey(Names.MemoryUsage,"Virtual","Peak")
            };
        }

        /// <summary>
        /// Maximum number of bytes that this process has used in the page file at one point in KB
        /// </summary>
        /// <remarks>We use the perf counter "Page File Bytes Peak", and on callback, we describe the counter value in KB</remarks>
        /// <returns>An instance of NCounterItem to describe the performance counter</returns>
        public NCounterItem PageFilePeak_InKB()
        {
            // Also keyed on Names.MemoryUsage, told apart by "Paged" and "Peak". Changing these
            // parts changes the published key.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "Page File Bytes Peak",
                Instance = this.GetCounterInstanceName(),
                ResultCallback = (counterValue) => counterValue / 1024,
                ResultFormatCallback = (callbackValue) => callbackValue + " KB",
                UserKey = BuildUserKey(Names.MemoryUsage,"Paged","Peak")
            };
        }

        /// <summary>
        /// Gets the instance processor usage percentage
        /// </summary>
        /// <remarks>We use the perf counter "% Processor Time", and on callback, we describe the counter value in Percentage, by 
        /// appending a % to the output value</remarks>
        /// <returns>An instance of NCounterItem to describe the performance counter</returns>
        public NCounterItem Processor_Percentage()
        {
            // The per-process "% Processor Time" can exceed 100 because it adds up time across all
            // logical processors. Dividing by ProcessorCount scales it to a share of the whole
            // machine; a raw 200 on 4 processors becomes 50.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "% Processor Time",
                Instance = this.GetCounterInstanceName(),
                ResultCallback = (counterValue) => counterValue / Environment.ProcessorCount,
                ResultFormatCallback = (callbackValue) => string.Format("{0}%", callbackValue),
                UserKey = BuildUserKey(Names.CpuUsage)
            };
        }
    }
}
