using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Settings;
using System;
using System.Runtime.Serialization;

namespace ZENMETRA.Monitoring.Types.Settings
{
    /// <summary>
    /// The contract name is fixed apart from the class name for stored compatibility.
    /// </summary>
    [DataContract(Name = "ServiceProcessInfoSettings", Namespace = ZENMETRA.Monitoring.Namespaces.Monitoring)]
    public class ProcessInfoSettings : NSettingsUpdatable<ProcessInfoSettings>
    {
        /// <summary>
        /// Each flag here turns on a group of process counters read by DefaultProcessInfoProvider.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Veri (Data) performans bilgileri toplansın?", SerializeName = "UseIODataCounters", DisplayName = "Veri (Data) bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Data Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Data performance Information?")]
        public bool UseIODataCounters { get; set; }


        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Okuma performans bilgileri toplansın?", SerializeName = "UseIOReadCounters", DisplayName = "Okuma bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Read Information?")]
        [NSettingsDescriptionResource("Collect Read performance Information?")]
        public bool UseIOReadCounters { get; set; }

        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Yazma performans bilgileri toplansın?", SerializeName = "UseIOWriteCounters", DisplayName = "Yazma bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Write Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN,"Collect Write performance Information?")]
        public bool UseIOWriteCounters { get; set; }


        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "İş Parçası (Thread) performans bilgileri toplansın?", SerializeName = "UseThreadHandleCounters", DisplayName = "İş Parçası (Thread) bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Thread Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Thread performance Information?")]
        public bool UseThreadHandleCounters { get; set; }


        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Kullanılan en yüksek bellek bilgileri toplansın?", SerializeName = "UsePeakMemoryCounters", DisplayName = "Yüksek bellek bilgilerini topla")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect High Memory Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect High Memory performance Information")]
        public bool UsePeakMemoryCounters { get; set; }


        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Kullanılan Bellek bilgileri toplansın?", SerializeName = "UseUsedMemoryCounters", DisplayName = "Bellek bilgilerini topla")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Used Memory Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Used Memory performance Information")]
        public bool UseUsedMemoryCounters { get; set; }


        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Kullanılan işlemci yüzde bilgileri toplansın?", SerializeName = "UseProcessorPercentageCounters", DisplayName = "İşlemci bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Processor Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Processor performance Information")]
        public bool UseProcessorPercentageCounters { get; set; }

        /// <summary>
        /// Only used memory and processor percentage are on by default; the other groups add more
        /// counters each time they are sampled.
        /// </summary>
        public ProcessInfoSettings() : base()
        {
            this.UseIODataCounters = false;
            this.UseIOReadCounters = false;
            this.UseIOWriteCounters = false;
            this.UseThreadHandleCounters = false;
            this.UsePeakMemoryCounters = false;
            this.UseUsedMemoryCounters = true;
            this.UseProcessorPercentageCounters = true;
        }

    }
}
