/*
 * Builds descriptors for the input/output counters of one process in the Windows "Process"
 * performance counter category. Each method returns a new NCounterItem whose key is built from the
 * "ProcessIO" prefix and a Names value. Each item also gets a format callback that labels the
 * value with its unit. No result callbacks are set, so unlike the memory and processor counters
 * the values reach the formatters without rescaling. The constructor is internal, and
 * Counters_Process_Common creates one for its IO property.
 */
using ZENMETRA.Monitoring.Counters;
namespace ZENMETRA.Monitoring.Types.Counters.Process
{
    /// <summary>
    /// Process icin counter olusturur.
    /// </summary>
    public class Counters_Process_IO: Counters_Process_Base
    {
        #region Counter UserKey'de gonderilecek Enum degerleri
        /// <summary>
        /// The byte-rate keys (Data, Write, Read) are paired with operation-rate keys of the same
        /// name plus "Opr". Data covers reads and writes together.
        /// </summary>
        public enum Names
        {
            Data,
            Write,
            Read,
            DataOpr,
            WriteOpr,
            ReadOpr,
        }
        #endregion

        #region ResultCallbacks
        #endregion

        #region ResultFormatCallbacks
        /// <summary>
        /// The byte-rate formatters append "Bytes/Sec"; for example, 4096 becomes "4096 Bytes/Sec".
        /// </summary>
        private static NCounterItem.ResultFormatCallbackHandler onDataBytesResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " Bytes/Sec";
            };
        private static NCounterItem.ResultFormatCallbackHandler onWriteBytesResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " Bytes/Sec";
            };
        private static NCounterItem.ResultFormatCallbackHandler onReadBytesResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " Bytes/Sec";
            };
        /// <summary>
        /// The operation-rate formatters append "Oprs/Sec" instead; for example, 12 becomes "12
        /// Oprs/Sec".
        /// </summary>
        private static NCounterItem.ResultFormatCallbackHandler onDataOperationResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " Oprs/Sec";
            };
        private static NCounterItem.ResultFormatCallbackHandler onWriteOperationResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " Oprs/Sec";
            };
        private static NCounterItem.ResultFormatCallbackHandler onReadOperationResultFormat =
            callbackValue =>
            {
                return callbackValue.ToString() + " Oprs/Sec";
            }; 
        #endregion

        /// <summary>
        /// Everything is held by the base class; this constructor only passes the process on.
        /// </summary>
        internal Counters_Process_IO(System.Diagnostics.Process destProcess)
            : base(destProcess)
        { }

        protected override string UserKeyPrefix()
        {
            // This prefix differs from the "Process" prefix of Counters_Process_Common, whose
            // Names values belong to a separate enum.
            return "ProcessIO";
        }

        /// <summary>
        /// Process'in IO okuma/yazma sayisi.
        /// </summary>
        public NCounterItem DataBytes_PerSec()
        {
            // "IO Data Bytes/sec" sums read and write bytes, so it overlaps with the read and
            // write counters below rather than adding to them.
            return new NCounterItem
            {
                Category = "Process",
                Name = "IO Data Bytes/sec",
                Instance = GetCounterInstanceName(),
                ResultFormatCallback = onDataBytesResultFormat,
                UserKey = BuildUserKey(Names.Data, "", "")
            };
        }

        /// <summary>
        /// Process'in IO yazma sayisi.
        /// </summary>
        public NCounterItem WriteBytes_PerSec()
        {
            return new NCounterItem
            {
                Category = "Process",
                Name = "IO Write Bytes/sec",
                Instance = GetCounterInstanceName(),
                ResultFormatCallback = onWriteBytesResultFormat,
                UserKey = BuildUserKey(Names.Write, "", "")
            };
        }

        /// <summary>
        /// Process'in IO okuma sayisi.
        /// </summary>
        public NCounterItem ReadBytes_PerSec()
        {
            return new NCounterItem
            {
                Category = "Process",
                Name = "IO Read Bytes/sec",
                Instance = GetCounterInstanceName(),
                ResultFormatCallback = onReadBytesResultFormat,
                UserKey = BuildUserKey(Names.Read, "", "")
            };
        }

        /// <summary>
        /// Process'in IO okuma/yazma operasyonu sayisi.
        /// </summary>
        public NCounterItem DataOperation_PerSec()
        {
            // Operation counters count calls rather than bytes, hence the separate "Oprs/Sec"
            // formatter and the Opr keys.
            return new NCounterItem
            {
                Category = "Process",
                Name = "IO Data Operations/sec",
                Instance = GetCounterInstanceName(),
                ResultFormatCallback = onDataOperationResultFormat,
                UserKey = BuildUserKey(Names.DataOpr, "", "")
            };
        }

        /// <summary>
        /// Process'in IO yazma operasyonu sayisi.
        /// </summary>
        public NCounterItem WriteOperation_PerSec()
        {
            return new NCounterItem
            {
                Category = "Process",
                Name = "IO Write Operations/sec",
                Instance = GetCounterInstanceName(),
                ResultFormatCallback = onWriteOperationResultFormat,
                UserKey = BuildUserKey(Names.WriteOpr, "", "")
            };
        }

        /// <summary>
        /// Process'in IO okuma operasyonu sayisi.
        /// </summary>
        public NCounterItem ReadOperation_PerSec()
        {
            // DefaultProcessInfoProvider requests this one together with ReadBytes_PerSec whenever
            // read counters are enabled.
            return new NCounterItem
            {
                Category = "Process",
                Name = "IO Read Operations/sec",
                Instance = GetCounterInstanceName(),
                ResultFormatCallback = onReadOperationResultFormat,
                UserKey = BuildUserKey(Names.ReadOpr, "", "")
            };
        }

    }
}
