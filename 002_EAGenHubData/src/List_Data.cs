/*
 * Mirrors List records into an ISparx store keyed on ListID: a missing row is created with the
 * source ListID, then Category, Name, NVal and Notes are copied.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class List_Data
  {
    internal static void Copy(this List obj, List to)
    {
      if (obj.Category != to.Category) { to.Category = obj.Category; }
      if (obj.Name != to.Name) { to.Name = obj.Name; }
      if (obj.NVal != to.NVal) { to.NVal = obj.NVal; }
      if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
    }
    internal static void Copy(this List obj, ISparx db)
    { 
      // A matched row keeps its ListID; only the four value fields can change.
      var to = db.Lists.Where(r => r.ListID == obj.ListID).FirstOrDefault();
      if (to == null)
      {
        to = new List { ListID = obj.ListID };
        db.Lists.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<List> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }
}
