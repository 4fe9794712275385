using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Settings;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZENMETRA.Monitoring.Types.Settings
{
    /// <summary>
    /// The contract name differs from the class name; keep it if the class is renamed so stored
    /// settings still load.
    /// </summary>
    [DataContract(Name = "ServiceHealthSettings", Namespace = ZENMETRA.Monitoring.Namespaces.Monitoring)]
    [DisplayName("Servis Durumu")]
    [Category("Genel")]
    [NSettingsDisplayNameResource("ServiceHealth")]
    [NSettingsCategoryResource("General")]
    public class HealthSettings : NSettingsUpdatable<HealthSettings>
    {
        /// <summary>
        /// Off by default, so no figures are collected until it is turned on.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel",Description = "Uygulama için performans izleme işlemini başlat", SerializeName = "EnableMonitoring", DisplayName = "Uygulama Performansını İzle?")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Performance tracking for app")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Start performance tracking for app")]
        public bool EnableMonitoring { get; set; }

        [TypeConverter(typeof(NSettingsObjectConverter))]
        [DataMember]
        [NSetting(NSettingType.Normal, Category = "Genel", Description = "Detaylar.", SerializeName = "Details", DisplayName = "Detaylar")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Details")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Details")]
        public HealthDetailSettings Details { get; set; }



        /// <summary>
        /// Details is always created, so code that reads HealthSettings.Details.* can rely on it
        /// not being null.
        /// </summary>
        public HealthSettings()
            : base()
        {
            this.EnableMonitoring = false;
            this.Details = new HealthDetailSettings();
        }
    }
}
