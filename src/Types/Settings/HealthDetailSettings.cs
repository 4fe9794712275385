/*
 * Holds the tunable details of health monitoring: the sampling interval, how many samples feed an
 * average, whether an external status monitor service observes the process, and a log folder and
 * disk flag that their descriptions tie to that service being unreachable. A nested
 * ProcessInfoSettings picks which process counter groups are gathered. Each property carries
 * Turkish text in NSetting and English text in the EN-tagged attributes. Two validation scripts
 * tie the interval and the sample count together.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Settings;
using System.ComponentModel;

namespace ZENMETRA.Monitoring.Types.Settings
{
    [DataContract(Name = "HealthDetailSettings", Namespace = Namespaces.Monitoring)]
    [DisplayName("Detaylar")]
    [Category("Genel")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class HealthDetailSettings : NSettingsUpdatable<HealthDetailSettings>
    {
        /// <summary>
        /// Sets the defaults, and 5 s times 6 samples gives 30, inside the 60-second ceiling the
        /// validation scripts enforce. If a data-contract serializer that skips constructors
        /// rebuilds this object, members missing from the input stay null, false or 0 rather than
        /// taking these values.
        /// </summary>
        public HealthDetailSettings()
        {
            // Created here so ProcessInfoSettings is non-null on a freshly constructed instance.
            ProcessInfoSettings = new ProcessInfoSettings();
            ExternalProcessObservation = false;
            HealthLogPath = "HealthTemp";
            PullIntervalSecs = 5;
            Durable = false;
            AvgValueCollectionSize = 6;
        }

        /// <summary>
        /// Off by default. When it is set, its description has a status monitor service outside the
        /// running application observe it.
        /// </summary>
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Çalışan Uygulama dışındaki \"Durum İzleyici Servisi\" tarafından izlensin.", SerializeName = "ExternalProcessObservation", DisplayName = "\"Durum izleyici Servis\" tarafından izlensin")]
        [DataMember]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Followed by \"Status Monitor Service \"")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Followed by \"Status Monitor Service\" outside the running application")]
        public bool ExternalProcessObservation { get; set; }

        /// <summary>
        /// Hidden from display by Visible = false but still serialized through DataMember.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "\"Durum İzleyici Servisi\"ne ulaşılamamsı durumunda, izleme bilgilerinin kaydedileceği dosyanın kısayolu",
            SerializeName = "HealthLogPath", DisplayName = "Kayıt klasör kısayolu", Visible = false)]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Recording folder path")]
        [NSettingsDescription(LanguageTypeEnum.EN, "If the \"Status Tracker Service\" is not reachable, the file to which the trace information will be saved")]
        public string HealthLogPath { get; set; }

        /// <summary>
        /// The range is 1–180, but the script throws whenever PullIntervalSecs *
        /// AvgValueCollectionSize exceeds 60. For example, 10 * 7 = 70 fails while 10 * 6 = 60
        /// passes, and even with AvgValueCollectionSize at its minimum of 1 the script caps this at
        /// 60.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Performans bilgilerinin kaç saniyede bir alınacağı bilgisidir.", SerializeName = "PullIntervalSecs", DisplayName = "Performans bilgileri toplama zaman aralığı(sn)", MinValue = 1, MaxValue = 180, ValidationScript = "if (HealthSettings.Details.PullIntervalSecs*HealthSettings.Details.AvgValueCollectionSize > 60) throw new Exception(\"(Performans bilgileri toplama zaman aralığı) * (Analiz edilecek bilgi sayısı) çarpımı 60 saniyeyi geçemez!\");")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Performance information collection time interval (sec)")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Performance information collection time interval (sec)")]
        public int PullIntervalSecs { get; set; }

        /// <summary>
        /// Its description limits it to samples collected while the status monitor service can't be
        /// reached, and HealthLogPath names the folder given for that case.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "\"Durum İzleyici Servis\"e bağlanılamadığı durumda toplanan performans bilgileri disk'e kaydedilsin?",
       SerializeName = "Durable", DisplayName = "Disk'e kaydedilsin mi?")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Save to disc?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "If you can not connect to the \"Status Monitor Service\", the collected performance information is saved to disk")]
        public bool Durable { get; set; }

        /// <summary>
        /// Carries the same script as PullIntervalSecs, so a change to either one is checked
        /// against the product. At the default interval of 5, the largest accepted size is 12 (5 *
        /// 12 = 60), well below MaxValue 50.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Belirlenen adet kadar sorgu atıldıktan sonra bulunan ortalama değer \"Durum İzleyici Servis\"e gönderilir.",
      SerializeName = "AvgValueCollectionSize", DisplayName = "Analiz edilecek bilgi sayısı", MinValue = 1, MaxValue = 50, ValidationScript = "if (HealthSettings.Details.PullIntervalSecs*HealthSettings.Details.AvgValueCollectionSize > 60) throw new Exception(\"(Performans bilgileri toplama zaman aralığı) * (Analiz edilecek bilgi sayısı) çarpımı 60 saniyeyi geçemez!\");")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Number of information to be analyzed")]
        [NSettingsDescription(LanguageTypeEnum.EN, "After the specified number of queries have been executed, the average value is sent to \"Status Monitor Service\"")]
        public int AvgValueCollectionSize { get; set; }

        /// <summary>
        /// Uses NSettingsObjectConverter as its TypeConverter, as HealthSettings.Details does,
        /// because the value is a nested settings object rather than a scalar.
        /// </summary>
        [TypeConverter(typeof(NSettingsObjectConverter))]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "İşlem bilgileri ayarları", SerializeName = "ProcessInfoSettings", DisplayName = "İşlem bilgileri")]
        [DataMember]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Process Information")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Process Information settings")]
        public ProcessInfoSettings ProcessInfoSettings { get; set; }
    }
}
