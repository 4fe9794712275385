/*
 * Extension that forwards a MonitoringResources value to TranslateLazy, returning lazily
 * translated text.
 */
using System;

using ZENMETRA.Common.Localization.ResourcePool;

namespace ZENMETRA.Monitoring.Resource
{
  public static class Translator
  {
    public static Lazy<string> Translate(this MonitoringResources lang, bool showErrCodeIfExists = true, params object[] args)
    {
      return lang.TranslateLazy(showErrCodeIfExists, args);
    }
  }
}
