using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine
{
    /// <summary>
    /// Describes a class that can be used to report on various stats for the Processor performance counter group (%processing power used, queued interrupts)
    /// </summary>
    public class Counters_Machine_Processor : CountersBase
    {
        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        public enum Names
        {
            /// <summary>
            /// Describes Processor Counter "% Processor Time"
            /// </summary>
            Usage,
            /// <summary>
            /// Describes Processor Counter "Interrupts/sec"
            /// </summary>
            Interrupts,
            /// <summary>
            /// Describes Processor Counter "DPCs Queued/sec"
            /// </summary>
            DPCsQueued
        }

        /// <summary>
        /// Default internal constructor
        /// </summary>
        internal Counters_Machine_Processor()
        {
            // The methods are passed as delegates rather than called here. Because they use yield
            // return, no item is built until they are enumerated.
            this.RegisterCounters(Usage);
            this.RegisterCounters(Interrupts);
            this.RegisterCounters(DPCsQueued);
        }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // Every key in this class begins with "Processor", so renaming this changes all
            // published keys for the group.
            return "Processor";
        }

        /// <summary>
        /// Measures the percentage of elapsed time that the processor spends to execute instance idle thread.
        /// </summary>
        /// <remarks>
        /// You can use a IStatisticsDestPublish implementation to easily display out to a text file, or via an API endpoint
        /// </remarks>
        /// <example>To Publish with an instance of IStatisticsDestPublish that represents your Stats DB:
        /// <code>
        /// //I'm going to use the IStatisticsDestPublish to authenticate and store retrieved stats to my DB!
        /// IStatisticsDestPublish mybDDPublish;
        /// //process obviously has to have been started, or you can use a try and catch to wait for it to start
        /// //get the diag process by name
        /// System.Diagnostics.Process myProc = Process.GetProcessesByName("MY-PROCESS").FirstOrDefault();
        /// //Loop through all the counters created in Usage(), and register them
        /// foreach(var curCounter in new Counters_Machine_Processor().Usage())
        ///    mybDDPublish.RegisterPerformanceCounter (curCounter);
        /// //now loop through again. This time, poll the data!
        /// foreach(var curCounter in new Counters_Machine_Processor().Usage())
        ///     mybDDPublish.PublishToDest(curCounter);
        /// </code>
        /// </example>
        /// <returns></returns>
        public IEnumerable<NCounterItem> Usage()
        {
            //return all the counters that must be monitored
            yield return new NCounterItem
            {
                Category = "Processor", 
                Name = "% Processor Time",
                Instance = "_Total",
                UserKey = BuildUserKey (Names.Usage)
            };
        }

        /// <summary>
        /// Measures the rate of service for interrupts issued by the various hardware devices. (refer to this members remarks for setup criteria for this method)
        /// </summary>
        /// <remarks>
        /// You can use a IStatisticsDestPublish implementation to easily display out to a text file, or via an API endpoint
        /// </remarks>
        /// <example>To Publish with an instance of IStatisticsDestPublish that represents your Stats DB:
        /// <code>
        /// //I'm going to use the IStatisticsDestPublish to authenticate and store retrieved stats to my DB!
        /// IStatisticsDestPublish mybDDPublish;
        /// //process obviously has to have been started, or you can use a try and catch to wait for it to start
        /// //get the diag process by name
        /// System.Diagnostics.Process myProc = Process.GetProcessesByName("MY-PROCESS").FirstOrDefault();
        /// //Loop through all the counters created in Interrupts(), and register them
        /// foreach(var curCounter in new Counters_Machine_Processor().Interrupts())
        ///    mybDDPublish.RegisterPerformanceCounter (curCounter);
        /// //now loop through again. This time, poll the data!
        /// foreach(var curCounter in new Counters_Machine_Processor().Interrupts())
        ///     mybDDPublish.PublishToDest(curCounter);
        /// </code>
        /// </example>
        /// <returns></returns>
        public IEnumerable<NCounterItem> Interrupts()
        {
            //return all the counters that must be monitored
            yield return new NCounterItem
            {
                Category = "Processor", 
                Name = "Interrupts/sec",
                Instance = "_Total",
                UserKey = BuildUserKey (Names.Interrupts)
            };
        }

        /// <summary>
        /// The number of deferred procedure calls (DPCs) that are queued to the Dpc queue of a processor. (refer to this members remarks for setup criteria
        /// for this method)
        /// </summary>
        /// <remarks>
        /// You can use a IStatisticsDestPublish implementation to easily display out to a text file, or via an API endpoint
        /// </remarks>
        /// <example>To Publish with an instance of IStatisticsDestPublish that represents your Stats DB:
        /// <code>
        /// //I'm going to use the IStatisticsDestPublish to authenticate and store retrieved stats to my DB!
        /// IStatisticsDestPublish mybDDPublish;
        /// //process obviously has to have been started, or you can use a try and catch to wait for it to start
        /// //get the diag process by name
        /// System.Diagnostics.Process myProc = Process.GetProcessesByName("MY-PROCESS").FirstOrDefault();
        /// //Loop through all the counters created in DPCsQueued(), and register them
        /// foreach(var curCounter in new Counters_Machine_Processor().DPCsQueued())
        ///    mybDDPublish.RegisterPerformanceCounter (curCounter);
        /// //now loop through again. This time, poll the data!
        /// foreach(var curCounter in new Counters_Machine_Processor().DPCsQueued())
        ///     mybDDPublish.PublishToDest(curCounter);
        /// </code>
        /// </example>
        /// <returns></returns>
        public IEnumerable<NCounterItem> DPCsQueued()
        {
            //return all the counters that must be monitored
            yield return new NCounterItem
            {
                Category = "Processor", 
                Name = "DPCs Queued/sec",
                Instance = "_Total",
                UserKey = BuildUserKey (Names.DPCsQueued)
            };
        }

    }
}
