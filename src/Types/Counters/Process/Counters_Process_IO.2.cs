using System.Diagnostics;
using ZENMETRA.Common.Utils.Diagnostics.Counters;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Process
{
    /// <summary>
    /// Counter class for monitoring Process IO runtime stats
    /// </summary>
    public class Counters_Process_IO : Counters_Process_Base
    {
        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        public enum Names
        {
            /// <summary>
            /// Describes "IO Data Bytes/sec"
            /// </summary>
            Data,
            /// <summary>
            ///  Describes "IO Write Bytes/sec"
            /// </summary>
            Write,
            /// <summary>
            /// Describes "IO Read Bytes/sec"
            /// </summary>
            Read,
            /// <summary>
            /// Describes "IO Data Operations/sec"
            /// </summary>
            DataOpr,
            /// <summary>
            /// Describes "IO Write Operations/sec"
            /// </summary>
            WriteOpr,
            /// <summary>
            /// Describes "IO Read Operations/sec"
            /// </summary>
            ReadOpr

        }
            
        /// <summary>
        /// Default internal constructor.
        /// </summary>
        /// <param name="destProcess">Process instance that describes the process that the counter types in this type originate from</param>
        internal Counters_Process_IO(System.Diagnostics.Process destProcess) : base(destProcess)
        {
        }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // This prefix goes into every user key built in this class, which keeps these keys
            // apart from the "Process" keys in Counters_Process_Common for the same process.
            return "ProcessIO";
        }
        /// <summary>
        /// The rate at which the process is issuing read and write I/O operations. These operations include file, network, and device I/O.
        /// </summary>
        public NCounterItem DataBytes_PerSec()
        {
            // Each call builds a new item and reads the instance name, so it throws
            // InvalidOperationException once the process has exited. The format callback only
            // appends a unit; the raw counter value is passed through unchanged.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "IO Data Bytes/sec",
                Instance = this.GetCounterInstanceName(),
                ResultFormatCallback = (callbackValue) => callbackValue + " Bytes/Sec",
                UserKey = BuildUserKey(Names.Data)
            };
        }
        /// <summary>
        /// The rate at which the process is issuing write I/O operations. These operations include file, network, and device I/O.
        /// </summary>
        public NCounterItem WriteBytes_PerSec()
        {
            // Same shape as DataBytes_PerSec. Only the counter name and the Names member in the
            // key differ, and the value is not converted.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "IO Write Bytes/sec",
                Instance = this.GetCounterInstanceName(),
                ResultFormatCallback = (callbackValue) => callbackValue + " Bytes/Sec",
                UserKey = BuildUserKey(Names.Write)
            };
        }
        /// <summary>
        /// The rate at which the process is issuing read I/O operations. These operations include file, network, and device I/O
        /// </summary>
        public NCounterItem ReadBytes_PerSec()
        {
            // Read bytes per second, passed through unchanged; the key uses Names.Read so it stays
            // distinct from the write and total keys.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "IO Read Bytes/sec",
                Instance = this.GetCounterInstanceName(),
                ResultFormatCallback = (callbackValue) => callbackValue + " Bytes/Sec",
                UserKey = BuildUserKey(Names.Read)
            };
        }
        /// <summary>
        /// The rate at which the process is issuing read and write I/O operations. These operations include file, network, and device I/O.
        /// </summary>
        public NCounterItem DataOperation_PerSec()
        {
            // Operation counts use the " Oprs/Sec" suffix instead of " Bytes/Sec". The value
            // itself is still not converted.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "IO Data Operations/sec",
                Instance = this.GetCounterInstanceName(),
                ResultFormatCallback = (callbackValue) => callbackValue + " Oprs/Sec",
                UserKey = BuildUserKey(Names.DataOpr)
            };
        }
        /// <summary>
        /// The rate at which the process is issuing write I/O operations. These operations include file, network, and device I/O.
        /// </summary>
        public NCounterItem WriteOperation_PerSec()
        {
            // Write operations per second. It throws like the others if the process has exited
            // before the item is built.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "IO Write Operations/sec",
                Instance = this.GetCounterInstanceName(),
                ResultFormatCallback = (callbackValue) => callbackValue + " Oprs/Sec",
                UserKey = BuildUserKey(Names.WriteOpr)
            };
        }
        /// <summary>
        /// The rate at which the process is issuing read I/O operations. These operations include file, network, and device I/O
        /// </summary>
        public NCounterItem ReadOperation_PerSec()
        {
            // Read operations per second, keyed by Names.ReadOpr.
            return new NCounterItem
            {
                Category = "Process", 
                Name = "IO Read Operations/sec",
                Instance = this.GetCounterInstanceName(),
                ResultFormatCallback = (callbackValue) => callbackValue + " Oprs/Sec",
                UserKey = BuildUserKey(Names.ReadOpr)
            };
        }
    }
}
