/*
 * Builds counter descriptors for one target process. Each public method returns a new NCounterItem
 * naming a Windows "Process" performance counter, tagged with a user key. The memory and processor
 * counters also carry one callback that rescales the raw value and another that formats it for
 * display. The static lambdas are shared by every instance, and the constructor attaches an IO
 * factory for the same process, reachable through the IO property.
 */
using ZENMETRA.Monitoring.Counters;
namespace ZENMETRA.Monitoring.Types.Counters.Process
{
    /// <summary>
    /// Process icin counter olusturur.
    /// </summary>
    public class Counters_Process_Common: Counters_Process_Base
    {
        #region Counter UserKey'de gonderilecek Enum degerleri
        /// <summary>
        /// These values are the key parts passed to BuildUserKey. MemoryUsage is shared by three
        /// counters, which differ only in the two extra strings given with it: "" and "", "Virtual"
        /// and "Peak", or "Paged" and "Peak".
        /// </summary>
        public enum Names
        {
            HandleCount,
            ThreadCount,
            MemoryUsage,
            CpuUsage,
        }
        #endregion

        #region ResultCallbacks
        /// <summary>
        /// Raw working set bytes become kilobytes; for example, 3,145,728 gives 3072.
        /// </summary>
        private static NCounterItem.ResultCallbackHandler onUsedMemoryResultCallback =
            counterValue =>
            {
                return counterValue / 1024; //to KB
            };
        private static NCounterItem.ResultCallbackHandler onVirtualMemoryPeakResultCallback =
            counterValue =>
            {
                return counterValue / 1024; //to KB
            };
        private static NCounterItem.ResultCallbackHandler onPageFilePeakResultCallback =
            counterValue =>
            {
                return counterValue / 1024; //to KB
            };
        /// <summary>
        /// A process's "% Processor Time" counts across all logical processors, so it can pass 100.
        /// Dividing by the processor count gives the share of the whole machine; for example, 200
        /// on 4 processors gives 50.
        /// </summary>
        private static NCounterItem.ResultCallbackHandler onProcessorPercentageResultCallback =
            counterValue =>
            {
                return counterValue / System.Environment.ProcessorCount;
            };
        #endregion

        #region ResultFormatCallbacks

        /// <summary>
        /// Appends the unit to the value the result callback produced; for example, 3072 becomes
        /// "3072 KB".
        /// </summary>
        private static NCounterItem.ResultFormatCallbackHandler onUsedMemoryResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " KB";
            };
        private static NCounterItem.ResultFormatCallbackHandler onVirtualMemoryPeakResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " KB";
            };
        private static NCounterItem.ResultFormatCallbackHandler onPageFilePeakResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " KB";
            };
        private static NCounterItem.ResultFormatCallbackHandler onProcessorPercentageResultFormat =
            callbackValue =>
            {
                // Prints the scaled value with a percent sign; for example, 50 becomes "50%".
                return string.Format("{0}%",callbackValue);
            };
        #endregion

        internal Counters_Process_Common(System.Diagnostics.Process destProcess)
            : base(destProcess)
        {
            // The IO factory gets the same process object, so both factories work on the same
            // target process.
            IO = new Counters_Process_IO(destProcess);
        }

        public Counters_Process_IO IO { get; private set; }

        protected override string UserKeyPrefix()
        {
            // This prefix differs from the "ProcessIO" prefix returned by the IO factory.
            return "Process";
        }

        /// <summary>
        /// Process'in o anki "Handle" sayisi.
        /// </summary>
        public NCounterItem Handle_Count()
        {
            // Each call builds a new item. No callbacks are set, so unlike the memory counters
            // nothing rescales or labels this value.
            return new NCounterItem
            {
                Category = "Process",
                Name = "Handle Count",
                Instance = GetCounterInstanceName(),
                UserKey = BuildUserKey(Names.HandleCount, "", "")
            };
        }

        /// <summary>
        /// Process'in o anki thread sayisi.
        /// </summary>
        public NCounterItem Thread_Count()
        {
            return new NCounterItem
            {
                Category = "Process",
                Name = "Thread Count",
                Instance = GetCounterInstanceName(),
                UserKey = BuildUserKey(Names.ThreadCount, "", "")
            };
        }

        /// <summary>
        /// Process'in kapladigi o anki memory miktari (Working Set).
        /// KB cinsinden doner.
        /// </summary>
        public NCounterItem UsedMemory_InKB()
        {
            // Working Set is reported in bytes; the two callbacks turn it into a kilobyte value
            // with a "KB" label.
            return new NCounterItem
            {
                Category = "Process",
                Name = "Working Set",
                Instance = GetCounterInstanceName(),
                ResultCallback = onUsedMemoryResultCallback,
                ResultFormatCallback = onUsedMemoryResultFormat,
                UserKey = BuildUserKey(Names.MemoryUsage, "", "")
            };
        }
        /// <summary>
        /// Process'in "Virtual Bytes" olarak kapladigi o ana oranla en yuksek memory 
        /// miktari kB cinsinden.
        /// </summary>
        public NCounterItem VirtualMemoryPeak_InKB()
        {
            // The key shares Names.MemoryUsage with the other memory counters; "Virtual" and
            // "Peak" are the parts that differ from the working set key's empty strings.
            return new NCounterItem
            {
                Category = "Process",
                Name = "Virtual Bytes Peak",
                Instance = GetCounterInstanceName(),
                ResultCallback = onVirtualMemoryPeakResultCallback,
                ResultFormatCallback = onVirtualMemoryPeakResultFormat,
                UserKey = BuildUserKey(Names.MemoryUsage, "Virtual","Peak")
            };
        }
        /// <summary>
        /// Process'in "page file" olarak kapladigi o ana oranla en yuksek memory 
        /// miktari kB cinsinden.
        /// </summary>
        public NCounterItem PageFilePeak_InKB()
        {
            // Uses "Paged" and "Peak" as the extra key parts with MemoryUsage, and the same
            // kilobyte scaling as the other memory counters.
            return new NCounterItem
            {
                Category = "Process",
                Name = "Page File Bytes Peak",
                Instance = GetCounterInstanceName(),
                ResultCallback = onPageFilePeakResultCallback,
                ResultFormatCallback = onPageFilePeakResultFormat,
                UserKey = BuildUserKey(Names.MemoryUsage, "Paged", "Peak")
            };
        }

        /// <summary>
        /// Process'in %100'lik Processor kullanimi.
        /// </summary>
        public NCounterItem Processor_Percentage()
        {
            // This is the only counter here whose result callback divides by something other than
            // 1024: the processor count, read from System.Environment each time the callback runs.
            return new NCounterItem
            {
                Category = "Process",
                Name = "% Processor Time",
                Instance = GetCounterInstanceName(),
                ResultCallback = onProcessorPercentageResultCallback,
                ResultFormatCallback = onProcessorPercentageResultFormat,
                UserKey = BuildUserKey(Names.CpuUsage, "", "")
            }; 
        }
    }
}
