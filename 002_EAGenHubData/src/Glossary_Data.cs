/*
 * Mirrors Glossary records into an ISparx store by finding each target by Id, adding one when none
 * matches, then copying Term, Type and Meaning across.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class Glossary_Data
  {
    internal static void Copy(this Glossary obj, Glossary to)
    {
      if (obj.Term != to.Term) { to.Term = obj.Term; }
      if (obj.Type != to.Type) { to.Type = obj.Type; }
      if (obj.Meaning != to.Meaning) { to.Meaning = obj.Meaning; }
    }
    internal static void Copy(this Glossary obj, ISparx db)
    {
      var to = db.Glossaries.Where(r => r.Id == obj.Id).FirstOrDefault();
      if (to == null)
      {
        to = new Glossary();
        db.Glossaries.Add(to);
        // Unlike the other lookups here, the new row is saved at once, so the values copied on the
        // next line are not part of that save.
        db.SaveChanges();
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<Glossary> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
