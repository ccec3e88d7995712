/*
 * Copies cardinalities into an ISparx store, keyed by CardinalityCode. Codes that are not yet
 * present are added and saved one at a time. The field copy step has an empty body, so rows that
 * already exist are left as they are.
 */
namespace EA.Gen.Hub.Data
{
   using System.Collections.Generic;
   using System.Linq;
   using EA.Gen.Model;

   internal static class Cardinality_Data
   {
      internal static void Copy(this Cardinality obj, Cardinality to)
      {
      }

      internal static void Copy(this Cardinality obj, ISparx db)
      {
         var to = db.Cardinalities
            .Where(r => r.CardinalityCode == obj.CardinalityCode).FirstOrDefault();

         if (to == null)
         {
            to = new Cardinality() { CardinalityCode = obj.CardinalityCode };
            db.Cardinalities.Add(to);
            db.SaveChanges();
         }

         obj.Copy(to);
      }

      internal static void Copy(this ICollection<Cardinality> obj, ISparx db)
      {
         foreach (var item in obj.ToArray())
         {
            item.Copy(db);
         }
      }
   }
}
