using System;
using System.Runtime.Serialization;

namespace ZENMETRA.Monitoring.Counters
{
    [DataContract(Name = "NCounterItem", Namespace = "http://www.vendor.example/ZENMETRA/Monitoring/")]
    [Serializable]
    public class NCounterItem : ICloneable
    {
        //
        // Summary:
        //     Represents the method that will handle the event of transforming performance counter 
        //     last measured value to a more comprehendable form.
        //
        // Parameters:
        //   currentValue:
        //     Current performance counter's last measured value
        //
        // Returns:
        //     Returns expected value after the process
        public delegate float ResultCallbackHandler(float currentValue);
        //
        // Summary:
        //     Represents the method that will convert a float value into a string representation 
        //     as value could be an integer, float, time, date or datetime.
        //
        // Parameters:
        //   callbackResultValue:
        //     Resulted value from the prior event executed.
        //
        // Returns:
        //     Returns a string representation of expected value
        public delegate string ResultFormatCallbackHandler(float callbackResultValue);

        /// <summary>
        /// This event will be fired to measure result callback after performance value has been measured. 
        /// You can fill this event to gain more value from measuring process. 
        /// This result value will be more valuable only for logging object not for information process.
        /// </summary>
        public ResultCallbackHandler ResultCallback;

        /// <summary>
        /// This event will be fired to create a string representation of measured performance counter value after value has been measured. 
        /// You can fill this event to gain to create a string representation of result value.
        /// This result string value will be more valuable only for logging object not for information process.
        /// </summary>
        public ResultFormatCallbackHandler ResultFormatCallback;

        /// <summary>
        /// Subclasses override this so that Clone returns their own type. The base Clone copies the
        /// shared fields and the override adds its own.
        /// </summary>
        protected virtual NCounterItem CreateTypeForClone()
        {
            return new NCounterItem();
        }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Instance { get; set; }

        /// <summary>
        /// Used as a database column name, so it must be unique and short.
        /// </summary>
        [DataMember]
        /// <summary>
        /// This name will be used as column name while saving item in database. 
        /// Therefore it should be unique and short as well.
        /// </summary>
        public string UserKey { get; set; }

        /// <summary>
        /// The callbacks are not copied, so a clone carries data only.
        /// </summary>
        public virtual object Clone()
        {
            var cloned = CreateTypeForClone();
            cloned.Category = this.Category;
            cloned.Name = this.Name;
            cloned.Instance = this.Instance;
            cloned.UserKey = this.UserKey;
            return cloned;
        }
    }
}
