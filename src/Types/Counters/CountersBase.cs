/*
 * Describes Windows performance counters as NCounterItem entries. A derived class supplies a key
 * prefix and registers handler methods, usually from its constructor. AllCounters later calls
 * every registered handler in registration order and joins their items. The helpers find a
 * category by exact name and turn its current instances into items, with an optional filter and an
 * optional key per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters
{
  public abstract class CountersBase
  {
    protected abstract string UserKeyPrefix();

    /// <summary>
    /// Derived constructors can call this because the list's field initializer runs before any
    /// constructor body.
    /// </summary>
    protected void RegisterCounters(RegisterCountersHandler countersHandler)
    {
      if (handlerlist.NotAssigned()) return;

      handlerlist.Add(countersHandler);
    }

    protected string BuildUserKey(Enum enumValue,
                                  string enumPfx = "", string enumSfx = "")
    {
      // For prefix "Processor", Names.Usage and no affixes this gives "Processor_Usage"; enumPfx
      // "A" and enumSfx "B" give "Processor_AUsageB". Trim removes only leading and trailing
      // whitespace.
      string userKey = UserKeyPrefix() + "_" + enumPfx + enumValue.ToString() + enumSfx;

      return userKey.Trim();
    }

    protected PerformanceCounterCategory GetCategory(string categoryName)
    {
      // Scans every category on the machine; the match is exact and case-sensitive, the first
      // match wins, and null is returned when none matches.
      foreach (var pc in PerformanceCounterCategory.GetCategories())
      {
        if (pc.CategoryName.Equals(categoryName))
          return pc;
      }

      return null;
    }

    protected string[] GetCategoryInstances(PerformanceCounterCategory pc)
    {
      // An unassigned category yields an empty array, so callers loop over nothing.
      if (pc.NotAssigned()) return new string[] {};

      return pc.GetInstanceNames();
    }

    protected string[] GetCategoryInstances(string categoryName)
    {
      var pc = GetCategory(categoryName);

      return GetCategoryInstances(pc);
    }

    protected delegate string DynUserKeyHandler(string name);
    protected delegate bool DynamicFilterHandler(string name);

    /// <summary>
    /// Makes one item per instance, all with the same counter name; instances the filter rejects
    /// are dropped, and UserKey stays empty without userKeyHnd.
    /// </summary>
    protected IEnumerable<NCounterItem> GetDynamicCounters(string categoryName,
                                       string counterName,
                                       DynUserKeyHandler userKeyHnd = null,
                                       DynamicFilterHandler instanceFilterHandler = null)
    {
      var result = new List<NCounterItem>();
      var category = GetCategory(categoryName);

      // Instances come from a second lookup by name; category is read only inside the loop body.
      GetCategoryInstances(categoryName).ToList()
        .ForEach(ci =>
                 {
                   if (instanceFilterHandler.Assigned() && 
                       !instanceFilterHandler(ci))
                     return;

                   result.Add(new NCounterItem
                              {
                                Category = category.CategoryName,
                                Name = counterName,
                                Instance = ci,
                                UserKey = (userKeyHnd.Assigned()) ? userKeyHnd(ci) : String.Empty
                              });
                 });

      return result;
    }

    /// <summary>
    /// Like GetDynamicCounters, except that each instance name becomes the counter Name and
    /// Instance is left unset.
    /// </summary>
    protected IEnumerable<NCounterItem> GetCountersFromInstances(string categoryName,
                                            DynUserKeyHandler userKeyHnd = null,
                                            DynamicFilterHandler instanceFilterHandler = null)
    {
      var result = new List<NCounterItem>();
      var category = GetCategory(categoryName);

      GetCategoryInstances(categoryName).ToList()
          .ForEach(ci =>
                   {
                     if (instanceFilterHandler.Assigned() && 
                         !instanceFilterHandler(ci))
                       return;

                     result.Add(new NCounterItem
                                {
                                  Category = category.CategoryName,
                                  Name = ci,
                                  UserKey = (userKeyHnd.Assigned()) ? userKeyHnd(ci) : String.Empty
                                });
                   });

      return result;
    }

    protected NCounterItem BuildCounterItem(string category,
                                            string counterName, string instanceName,
                                            Enum enumValue, string enumPfx = "", string enumSfx = "")
    {
      string userKey = BuildUserKey(enumValue, enumPfx, enumSfx);

      return new NCounterItem
             {Category = category, Name = counterName, Instance = instanceName, UserKey = userKey};
    }

    protected delegate IEnumerable<NCounterItem> RegisterCountersHandler();

    /// <summary>
    /// Handlers run again on every call, so dynamic handlers reflect the instances present at that
    /// moment.
    /// </summary>
    public IEnumerable<NCounterItem> AllCounters()
    {
      var cs = new List<NCounterItem>();

      foreach (var mthd in handlerlist)
      {
        cs.AddRange(mthd());
      }

      return cs;
    }

    List<RegisterCountersHandler> handlerlist = new List<RegisterCountersHandler>();
  }
}
