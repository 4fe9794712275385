using ZENMETRA.Monitoring.Counters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZENMETRA.Monitoring.Types
{
    /// <summary>
    /// Snapshot of one process on one machine at one moment, with the counter values collected for
    /// it.
    /// </summary>
    [Serializable()]
    [DataContract(Namespace = ZENMETRA.Monitoring.Namespaces.Monitoring)]
    public class NInfoItem : ICloneable
    {
        /// <summary>
        /// Created once and only exposed read-only, so callers fill this list in place rather than
        /// replacing it.
        /// </summary>
        List<NCounterItemValue> fCounters = new List<NCounterItemValue>();

        public NInfoItem()
        {
            this.MachineName = string.Empty;
            this.ProcessName = string.Empty;
            this.ProcessIdentityName = string.Empty;
            this.ProcessID = 0;
            this.ProcessType = NProcessType.WinService;
            // Stamped at construction time; a deserialized or cloned item keeps the value it
            // carries instead.
            this.LogDateTime = DateTimeOffset.Now;
        }

        [DataMember]
        public DateTimeOffset LogDateTime { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int ProcessID { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public string ProcessIdentityName { get; set; }

        [DataMember]
        public NProcessType ProcessType { get; set; }        

        /// <summary>
        /// Getter only: the data contract serializer fills the existing list, so it must never be
        /// null.
        /// </summary>
        [DataMember]
        public List<NCounterItemValue> Counters { get { return fCounters; } }

        public NCounterItemValue this[string userKey]
        {
            get
            {
                // Returns the first match or null; duplicate keys are not rejected, and later
                // duplicates are never reached.
                return fCounters.Where(cnt => cnt.UserKey == userKey).FirstOrDefault();
            }
        }

        /// <summary>
        /// Copies only the header fields; the copy starts with an empty counter list.
        /// </summary>
        public NInfoItem CloneRoot()
        {
            return new NInfoItem()
            {
                MachineName = this.MachineName,
                ProcessID = this.ProcessID,
                ProcessName = this.ProcessName,
                ProcessIdentityName = this.ProcessIdentityName,
                ProcessType = this.ProcessType,
                LogDateTime = this.LogDateTime
            };
        }

        public object Clone()
        {
            NInfoItem newItem = this.CloneRoot();

            // Each counter is cloned too, so editing the clone's values leaves this item's list
            // untouched.
            this.fCounters.ForEach(pc => newItem.Counters.Add((NCounterItemValue)pc.Clone()));

            return newItem;
        }

    }

}
