/*
 * Copies effort types into an ISparx store, matching on EffortTypeCode rather than an Id. Each
 * item is found or created, then its Description, NumericWeight and Notes are copied when they
 * differ.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class EffortType_Data
    {
        internal static void Copy(this EffortType obj, EffortType to)
        {
            if (obj.Description != to.Description)
            {
                to.Description = obj.Description;
            }
            if (obj.NumericWeight != to.NumericWeight)
            {
                to.NumericWeight = obj.NumericWeight;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
        }

        internal static void Copy(this EffortType obj, ISparx db)
        {
            // When no row has this code, one is created holding just the code and saved at once;
            // if db holds several rows with the same code, FirstOrDefault picks the first.
            EffortType t = db.EffortTypes.Where(r => r.EffortTypeCode == obj.EffortTypeCode).FirstOrDefault();
            if (t == null)
            {
                t = new EffortType() { EffortTypeCode = obj.EffortTypeCode };
                db.EffortTypes.Add(t);
                db.SaveChanges();
            }
            Copy(obj, t);
        }

        internal static void Copy(this ICollection<EffortType> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                Copy(item, db);
            }
        }
    }
}
