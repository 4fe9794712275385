using System;
using System.Runtime.Serialization;



namespace ZENMETRA.Monitoring.Counters
{
    #region class : NCounterItem

    /// <summary>
    /// Performans sayacının tanımları.
    /// </summary>
    [Serializable()]
    [DataContract(Name = "NCounterItem", Namespace = Namespaces.Monitoring)]
    public class NCounterItem : ICloneable
    {
        #region Delegates

        /// <summary>Performans sayacının değerini tutan özelliğin işleyicisi.</summary>
        /// <param name="currentValue">Performans sayacının o anki değeri.</param>
        /// <returns>Yeni performans sayacı değeri.</returns>
        public delegate float ResultCallbackHandler(float currentValue);


        /// <summary>Performans sayacındaki değerin biçimini belirten metodun işleyicisi.</summary>
        /// <param name="callbackResultValue"><see cref="ResultCallbackHandler"/> işleyicisinden dönen değer.</param>
        /// <returns>Performans sayacının biçimli değeri.</returns>
        public delegate string ResultFormatCallbackHandler(float callbackResultValue);
        #endregion


        #region Fields

        /// <summary>Performans sayacının değerini üreten metot.</summary>
        public ResultCallbackHandler ResultCallback;


        /// <summary>Performans sayacının biçimini belirleyen metot.</summary>
        public ResultFormatCallbackHandler ResultFormatCallback;
        #endregion


        #region Methods

        /// <summary>Yeni bir nesnenin oluşturulmasını sağlar.</summary>
        /// <remarks>Clone metodu tarafından çağrılır.</remarks>
        protected virtual NCounterItem CreateTypeForClone()
        {
            // Subclasses override this so that Clone creates an instance of their own type, not
            // the base one.
            return new NCounterItem();
        }


        /// <summary>
        /// Performans sayacının grup tanımı.
        /// Örnek : .NET Framework
        /// </summary>
        [DataMember()]
        public string Category
        { get; set; }


        /// <summary>
        /// Performans sayacının adı.
        /// Örnek : " # of Exceptions Thrown".
        /// </summary>
        [DataMember()]
        public string Name
        { get; set; }


        /// <summary>
        /// Performans sayacının sayaç tanımı. Diğerlerinden farklı olarak bu değer bir çok değişime uğrayabilir.
        /// </summary>
        [DataMember()]
        public string Instance
        { get; set; }

        /// <summary>
        /// Performans sayacını uygulama kodu tarafından modifiye etmek amacıyla kullanılan değişken.
        /// </summary>
        [DataMember()]
        public string UserKey
        {get; set;}
        #endregion

        #region Interface Methods

        /// <summary>Bu örneği kopyalar.</summary>
        /// <returns>Kopyalanan örnek.</returns>
        public virtual object Clone()
        {
            // The copy takes its runtime type from CreateTypeForClone. Only the four definition
            // properties are copied, so ResultCallback and ResultFormatCallback on the copy start
            // as null.
            NCounterItem counterItem = this.CreateTypeForClone();
            counterItem.Category = Category;
            counterItem.Name = Name;
            counterItem.Instance = Instance;
            counterItem.UserKey = UserKey;
            return counterItem;
        }
        #endregion
    }
    #endregion



    #region class : NCounterItemValue

    /// <summary>Performans sayacının değerini tutan sınıf.</summary>
    [Serializable()]
    [DataContract(Name = "NCounterItemValue", Namespace = Namespaces.Monitoring)]
    public class NCounterItemValue : NCounterItem
    {
        #region Methods

        /// <summary>
        /// Verilen performans sayacı parametresinin tanım bilgilerini kopyalayan yeni bir örnek oluşturur.
        /// </summary>
        /// <param name="item">Kopyalanacak örnek.</param>
        /// <returns>Kopyalanan yeni örnek.</returns>
        public static NCounterItemValue CreateFromCounterItem(NCounterItem item)
        {
            // Only the definition properties are copied. Value stays 0, FormattedValue stays null,
            // and neither callback is carried over. A null item throws NullReferenceException.
            NCounterItemValue counterItemValue = new NCounterItemValue();
            counterItemValue.Category = item.Category;
            counterItemValue.Name = item.Name;
            counterItemValue.Instance = item.Instance;
            counterItemValue.UserKey = item.UserKey;
            return counterItemValue;
        }


        /// <summary>Yeni bir nesnenin oluşturulmasını sağlar.</summary>
        /// <remarks>Clone metodu tarafından çağrılır.</remarks>
        protected override NCounterItem CreateTypeForClone()
        {
            // The cast in Clone below depends on this override returning an NCounterItemValue.
            return new NCounterItemValue();
        }


        /// <summary>
        /// Performans sayacının sahip olduğu değer.
        /// </summary>
        [DataMember()]
        public float Value { get; set; }


        /// <summary>
        /// Text form of the value. It is set separately from Value, and nothing here keeps the two
        /// in step.
        /// </summary>
        [DataMember()]
        public string FormattedValue { get; set; }
        #endregion


        #region Interface Methods

        /// <summary>Bu örneği kopyalar.</summary>
        /// <returns>Kopyalanan örnek.</returns>
        public override object Clone()
        {
            // This cast holds only while CreateTypeForClone returns an NCounterItemValue. A
            // subclass override returning another type makes it throw InvalidCastException.
            NCounterItemValue counterItemValue = (NCounterItemValue)base.Clone();
            counterItemValue.Value = Value;
            counterItemValue.FormattedValue = FormattedValue;
            return counterItemValue;
        }
        #endregion
    }
    #endregion
}
