using System;
using System.Runtime.Serialization;

namespace ZENMETRA.Monitoring.Counters
{
    [DataContract(Name = "NCounterItemValue", Namespace = "http://www.vendor.example/ZENMETRA/Monitoring/")]
    [Serializable]
    public class NCounterItemValue : NCounterItem
    {
        protected override NCounterItem CreateTypeForClone()
        {
            return new NCounterItemValue();
        }

        [DataMember]
        public float Value { get; set; }

        [DataMember]
        public string FormattedValue { get; set; }

        /// <summary>
        /// Copies only the identifying fields. Value and FormattedValue start at their defaults and
        /// the callbacks are not carried over.
        /// </summary>
        public static NCounterItemValue CreateFromCounterItem(NCounterItem item)
        {
            return new NCounterItemValue()
            {
                Category = item.Category,
                Name = item.Name,
                Instance = item.Instance,
                UserKey = item.UserKey
            };
        }

        /// <summary>
        /// Copies the base fields through the virtual CreateTypeForClone, then the reading itself.
        /// </summary>
        public override object Clone()
        {
            var cloned = (NCounterItemValue)base.Clone();
            cloned.Value = this.Value;
            cloned.FormattedValue = this.FormattedValue;
            return cloned;
        }
    }

}
