using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types
{
    /// <summary>
    /// Monitor bilgilerininin bir anlik kopyasi.
    /// Sadece value type ve class type (Nullable olmayan) hale getirilebilir.
    /// Her counter'in kendine ait UserKey degeri var. NameValues/StatusValues
    /// icindeki verilerin elemanlarina bakarak key bilgisi verilebilir.
    /// Runtime'da sistem Thread'lerden gelne istekler ile o an bulunan deger
    /// counters collectionlari icerisine set edilir.
    /// 
    /// Monitor edilen herhangi bir counter icin bir takim custom classlar oluşturulup
    /// bu class uzerinden yonetilebilir. Ornegin MachineMemoryBased.cs icin olusturulan
    /// Counters_Machine_Memory.cs sadece MachineMemoryBased class'inca bilinen counter'lerin
    /// ekleme/cikarma/instantiate etme gibi degerler icin kullanabilinir. (Enum ile takip edilen
    /// counter degerleri gibi, o class'in(ornek: MachineMemoryBased.cs) gelistirmecisi tarafindan
    /// onceden set edilmis olan degerleri)
    /// </summary>
    [Serializable]
    [DataContract(Name = "NInfoItem", Namespace = Namespaces.Monitoring)]
    public class NInfoItem : ICloneable
    {
        /// <summary>
        /// Counter UserKey - Value eslesmeleri. Ayrica token ile ilgili degerler burada tutulmaktadir.
        /// !Yeni ozellik eklendiginde asagidaki Clone metoduna da yeni degeri tasiyacak kodu eklemeyi unutmayin
        /// </summary>
        private List<NCounterItemValue> fCounters = new List<NCounterItemValue>();

        /// <summary>
        /// Strings start empty rather than null. ProcessID 0 and WinService are placeholders until
        /// the producer fills them in.
        /// </summary>
        public NInfoItem()
        {
            MachineName = string.Empty;
            ProcessName = string.Empty;
            ProcessIdentityName = string.Empty;
            ProcessID = 0;
            ProcessType = NProcessType.WinService;
            // The creation time with the local offset. Callers that fill the item later keep this
            // stamp unless they overwrite it.
            LogDateTime = DateTimeOffset.Now;
        }

        /// <summary>
        /// Bilginin toplanma zamani
        /// </summary>
        [DataMember]
        public DateTimeOffset LogDateTime { get; set; }

        /// <summary>
        /// Monitorlenecek degerin bulunacagi asil Makine Adresi. Local'de calisiyorsa
        /// hep kendi makinasi olur ama monitor uzak bir makinadaki LT.Update servisini
        /// izliyor ise IP'si gelir. Counter degerleri doldurulurken hangi makina uzerinde
        /// calisilmasi gerektigi bilinir.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// Process'in PID degeri. Monitor edilecek process bu pid'den cozumlenir.
        /// </summary>
        [DataMember]
        public int ProcessID { get; set; }

        /// <summary>
        /// Process'in ismi. WinService ise Service iismi, Updater ise Updater ismi verilir
        /// Hangi process oldugunu anlamak icin, hata oldugunda admine dogru servis'in bilgisi
        /// ulasmasi icin kullanilir.
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Process'in mesaj gonderdigi ismi. Her hangi bir identity varsa eger gonderilir.
        /// Windows Service dan gonderebilecek bir identity yok ama WCF uzerinden
        /// gonderilen istekler icin kullanilir.
        /// </summary>
        [DataMember]
        public string ProcessIdentityName { get; set; }

        /// <summary>
        /// Process'in tipi. Updater, Windows Service, WCF Web Service, ASP.Net Window web app vs.
        /// Updater ile LT.Update, WinSrv ile LT.Update.Svc, Asp.Net web app ile bu app'i calistiran AppPool bilgisi gelir.
        /// </summary>
        [DataMember]
        public NProcessType ProcessType { get; set; }

        /// <summary>
        /// Counter UserKey'li Id - Value eslesmesi NCounterItemValue objesi olarak tutulmaktadir.
        /// !Yeni ozellik eklendiginde asagidaki Clone metoduna da yeni degeri tasiyacak kodu eklemeyi unutmayin
        /// </summary>
        [DataMember]
        public List<NCounterItemValue> Counters
        {
            // Returns the live list, not a copy, so adding to it changes this item. A deserialized
            // item runs no field initializer, so its list is made here.
            get { return fCounters ?? (fCounters = new List<NCounterItemValue>()); }
        }

        /// <summary>
        /// MonitorInfoItem icerisindeki Counter*larin userKey degerlerine gore
        /// arama yapilmasini ve bilgisine ulasilabilmesini saglayan property.
        /// </summary>
        public NCounterItemValue this[string userKey]
        {
            get
            {
                // A linear, case-sensitive search. With duplicate keys the first wins; with no
                // match the result is null.
                return fCounters.Where(cnt => cnt.UserKey == userKey).FirstOrDefault();
            }
        }

        /// <summary>
        /// Copies only the header fields; the copy's Counters list is empty. Any new property must
        /// be added here too, or Clone drops it.
        /// </summary>
        public NInfoItem CloneRoot()
        {
            return new NInfoItem
            {
                MachineName = MachineName,
                ProcessID = ProcessID,
                ProcessName = ProcessName,
                ProcessIdentityName = ProcessIdentityName,
                ProcessType = ProcessType,
                LogDateTime = LogDateTime,
            };
        }

        /// <summary>
        /// Kendini yeni bir instance olarak kopyalar.
        /// Clonelanan deger icinde kopyalanan Counter*larin SetValue metodu artik kilitlendiginden,
        /// DateTimeOffset objesini referance ettigi icin kopya DateTimeOffset degerleri artik
        /// degismeyecek.
        /// Bu methodun patterni de yukarida asagi copyRoot herhangi bir parametre almadan kendi instance
        /// degerlerini kopyalayip geri donen metoda baglidir. O farkli degerler eklendiginde copyRoot yeni
        /// deger icinde kopyalanicak sekilde duzenlenmelidir.
        /// </summary>
        public object Clone()
        {
            NInfoItem result = CloneRoot();
            fCounters.ForEach(pc =>
            {
                // Each counter value is cloned on its own, so later changes to this item's
                // counters do not reach the copy.
                result.Counters.Add((NCounterItemValue)pc.Clone());
            });
            return result;
        }
    }
}
