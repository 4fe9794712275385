using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Settings;
using ZENMETRA.Common.Utils.Extensions;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENMETRA.Monitoring.Types.Settings
{
    /// <summary>
    /// Nested under HealthSettings.Details; the validation scripts below reach these values through
    /// that path.
    /// </summary>
    [DataContract(Namespace = ZENMETRA.Monitoring.Namespaces.Monitoring)]
    [DisplayName("Details")]
    [Category("Genel")]
    public class HealthDetailSettings : NSettingsUpdatable<HealthDetailSettings>
    {
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Çalışan Uygulama dışındaki \"Durum İzleyici Servisi\" tarafından izlensin.", SerializeName = "ExternalProcessObservation", DisplayName = "\"Durum izleyici Servis\" tarafından izlensin")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN,"Followed by \"Status Monitor Service \"")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Followed by \"Status Monitor Service\" outside the running application")]
        public bool ExternalProcessObservation { get; set; }


        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "\"Durum İzleyici Servisi\"ne ulaşılamamsı durumunda, izleme bilgilerinin kaydedileceği dosyanın kısayolu", SerializeName = "HealthLogPath", DisplayName = "Kayıt klasör kısayolu", Visible = false)]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Recording folder path")]
        [NSettingsDescription(LanguageTypeEnum.EN, "If the \"Status Tracker Service\" is not reachable, the file to which the trace information will be saved")]
        public string HealthLogPath { get; set; }


        /// <summary>
        /// Allowed range is 1 to 180, but the script also caps interval times sample count at 60
        /// seconds, so 5 s × 6 samples = 30 s passes while 10 s × 7 = 70 s is rejected.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Performans bilgilerinin kaç saniyede bir alınacağı bilgisidir.", SerializeName = "PullIntervalSecs", DisplayName = "Performans bilgileri toplama zaman aralığı(sn)", MaxValue =180, MinValue = 1, ValidationScript = "if (HealthSettings.Details.PullIntervalSecs*HealthSettings.Details.AvgValueCollectionSize > 60) throw new Exception(\"(Performans bilgileri toplama zaman aralığı) * (Analiz edilecek bilgi sayısı) çarpımı 60 saniyeyi geçemez!\");")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Performance information collection time interval (sec)")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Performance information collection time interval (sec)")]
        public int PullIntervalSecs { get; set; }


        /// <summary>
        /// The English display name repeats the one from the interval setting, not this flag's
        /// meaning.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "\"Durum İzleyici Servis\"e bağlanılamadığı durumda toplanan performans bilgileri disk'e kaydedilsin?", SerializeName = "Durable", DisplayName = "Save to disc?")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Performance information collection time interval (sec)")]
        [NSettingsDescription(LanguageTypeEnum.EN, "If you can not connect to the \"Status Monitor Service\", the collected performance information is saved to disk")]
        public bool Durable { get; set; }


        /// <summary>
        /// Range 1 to 50, limited by the same 60 second product rule; one average is sent after
        /// this many reads.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Belirlenen adet kadar sorgu atıldıktan sonra bulunan ortalama değer \"Durum İzleyici Servis\"e gönderilir.", SerializeName = "AvgValueCollectionSize", DisplayName = "Analiz edilecek bilgi sayısı", MaxValue = 50, MinValue = 1, ValidationScript = "if (HealthSettings.Details.PullIntervalSecs*HealthSettings.Details.AvgValueCollectionSize > 60) throw new Exception(\"(Performans bilgileri toplama zaman aralığı) * (Analiz edilecek bilgi sayısı) çarpımı 60 saniyeyi geçemez!\");")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Number of information to be analyzed")]
        [NSettingsDescription(LanguageTypeEnum.EN, "After the specified number of queries have been executed, the average value is sent to \"Status Monitor Service\"")]
        public int AvgValueCollectionSize { get; set; }


        /// <summary>
        /// The converter lets the nested settings object be edited as an expandable group.
        /// </summary>
        [TypeConverter(typeof(NSettingsObjectConverter))]
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "İşlem bilgileri ayarları", SerializeName = "ProcessInfoSettings", DisplayName = "İşlem bilgileri")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Process Information")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Process Information settings")]
        public ProcessInfoSettings ProcessInfoSettings { get; set; }


        public HealthDetailSettings()
            : base()
        {
            // Created here so Details.ProcessInfoSettings is never null for a new instance.
            this.ProcessInfoSettings = new ProcessInfoSettings();
            this.ExternalProcessObservation = false;
            // A relative folder name, so it resolves against the process working directory.
            this.HealthLogPath = "HealthTemp";
            this.PullIntervalSecs = 5;
            this.Durable = false;
            // Defaults give 5 × 6 = 30 seconds per averaged report, inside the 60 second limit.
            this.AvgValueCollectionSize = 6;
        }

    }
}
