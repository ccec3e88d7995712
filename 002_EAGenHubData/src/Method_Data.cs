/*
 * Mirrors Method records into an ISparx store, matching each on its ElementId and Name pair rather
 * than an Id, so only Scope and Type are ever updated on a matched row.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class Method_Data
  {
    internal static void Copy(this Method obj, Method to)
    {
      if (obj.Scope != to.Scope) { to.Scope = obj.Scope; }
      if (obj.Type != to.Type) { to.Type = obj.Type; }
    }
    /// <summary>
    /// A new method gets the Name and the ElementId that it is matched on.
    /// </summary>
    internal static void Copy(this Method obj, ISparx db)
    {
      // Two methods with the same Name on one element resolve to the same target row.
      var to = db.Methods.Where(r => r.ElementId == obj.ElementId && r.Name == obj.Name).FirstOrDefault();
      if (to == null)
      {
        to = new Method { Name = obj.Name, ElementId = obj.ElementId };
        db.Methods.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<Method> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
