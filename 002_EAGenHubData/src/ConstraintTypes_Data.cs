/*
 * Upserts ConstraintTypes rows into an ISparx database, matching on Constraint. A missing row is
 * inserted and saved straight away with only its key. Description and Notes are then assigned only
 * where they differ, and those edits wait for a later SaveChanges.
 */
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class ConstraintTypes_Data
    {
        internal static void Copy(this ConstraintTypes obj, ConstraintTypes to)
        {
            if (obj.Description != to.Description)
                to.Description = obj.Description;
            if (obj.Notes != to.Notes)
                to.Notes = obj.Notes;
        }
        internal static void Copy(this ConstraintTypes obj, ISparx db)
        {
            // With duplicate Constraint values, only the first row FirstOrDefault returns gets
            // updated.
            var c = db.ConstraintTypes.Where(r => r.Constraint == obj.Constraint).FirstOrDefault();
            if (c == null)
            {
                c = new ConstraintTypes { Constraint = obj.Constraint };
                db.ConstraintTypes.Add(c);
                db.SaveChanges();
            }
            Copy(obj, c);
        }
        internal static void Copy(this System.Collections.Generic.ICollection<ConstraintTypes> obj, ISparx db)
        {
            // The collection is copied to an array first, and each item is upserted in turn.
            foreach (var o in obj.ToArray())
                o.Copy(db);
        }
    }
}
