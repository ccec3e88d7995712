/*
 * Mirrors MetricTypes records into an ISparx store keyed on Metric: a missing row is created with
 * the source Metric, then Description, NumericWeight and Notes are copied across.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class MetricTypes_Data
  {
    internal static void Copy(this MetricTypes obj, MetricTypes to)
    {
      if (obj.Description != to.Description) { to.Description = obj.Description; }
      if (obj.NumericWeight != to.NumericWeight) { to.NumericWeight = obj.NumericWeight; }
      if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
    }
    /// <summary>
    /// This method only adds or modifies rows; callers that need the change persisted must call
    /// SaveChanges themselves.
    /// </summary>
    internal static void Copy(this MetricTypes obj, ISparx db)
    {
      var to = db.MetricTypes.Where(r => r.Metric == obj.Metric).FirstOrDefault();
      if (to == null)
      {
        to = new MetricTypes { Metric = obj.Metric };
        db.MetricTypes.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<MetricTypes> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
