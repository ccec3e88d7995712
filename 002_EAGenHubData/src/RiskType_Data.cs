/*
 * Upserts risk types into the db keyed by Risk, copying Description, NumericWeight and Notes where
 * they differ.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class RiskType_Data
    {
        internal static void Copy(this RiskType obj, RiskType to)
        {
            if (obj.Description != to.Description) { to.Description = obj.Description; }
            if (obj.NumericWeight != to.NumericWeight) { to.NumericWeight = obj.NumericWeight; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
        }

        internal static void Copy(this RiskType obj, ISparx db)
        {
            // Risk is the lookup key: the first row with the same Risk is updated, and with none a
            // new row takes the source Risk.
            var to = db.RiskTypes.Where(r => r.Risk == obj.Risk).FirstOrDefault();
            if (to == null)
            {
                to = new RiskType { Risk = obj.Risk };
                db.RiskTypes.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<RiskType> obj, ISparx db)
        {
            // Copies run in input order over a snapshot array.
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
