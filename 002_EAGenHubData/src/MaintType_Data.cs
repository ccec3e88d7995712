/*
 * Mirrors MaintType records into an ISparx store keyed on MaintTypeCode: a missing row is created
 * with the source code, then Description, NumericWeight and Notes are copied across.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class MaintType_Data
  {
    /// <summary>
    /// The key MaintTypeCode is not copied here; the db overload matches or sets it first.
    /// </summary>
    internal static void Copy(this MaintType obj, MaintType to)
    {
      if (obj.Description != to.Description) { to.Description = obj.Description; }
      if (obj.NumericWeight != to.NumericWeight) { to.NumericWeight = obj.NumericWeight; }
      if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
    }
    internal static void Copy(this MaintType obj, ISparx db)
    {
      var to = db.MaintTypes.Where(r => r.MaintTypeCode == obj.MaintTypeCode).FirstOrDefault();
      if (to == null)
      {
        to = new MaintType { MaintTypeCode = obj.MaintTypeCode };
        db.MaintTypes.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<MaintType> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
