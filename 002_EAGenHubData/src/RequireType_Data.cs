/*
 * Upserts requirement types into the db keyed by Requirement, copying Description, NumericWeight
 * and Notes where they differ.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class RequireType_Data
    {
        internal static void Copy(this RequireType obj, RequireType to)
        {
            if (obj.Description != to.Description) { to.Description = obj.Description; }
            if (obj.NumericWeight != to.NumericWeight) { to.NumericWeight = obj.NumericWeight; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
        }

        internal static void Copy(this RequireType obj, ISparx db)
        {
            // A source with no row of the same Requirement yields a new row carrying that
            // Requirement. The key itself is never overwritten on an existing row.
            var to = db.RequireTypes.Where(r => r.Requirement == obj.Requirement).FirstOrDefault();
            if (to == null)
            {
                to = new RequireType { Requirement = obj.Requirement };
                db.RequireTypes.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<RequireType> obj, ISparx db)
        {
            // ToArray snapshots the input before looping, and an empty input adds or changes
            // nothing.
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
