using ZENMETRA.Common.Localization.ResourcePool;
using System;

namespace ZENMETRA.Monitoring.Resource
{
    public static class Translator
    {
        /// <summary>
        /// Returns a lazy translation, so the text is looked up only when Value is read; args fill
        /// the placeholders of the resource text.
        /// </summary>
        public static Lazy<string> Translate(this MonitoringResources lang, bool showErrCodeIfExists = true, params object[] args)
        {
            return NLanguageResourcePoolManager.TranslateLazy(lang, showErrCodeIfExists, args);
        }
    }
}
