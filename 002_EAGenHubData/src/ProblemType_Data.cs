/*
 * Upserts problem types into the db by Id, copying Description, NumericWeight and Notes where they
 * differ from the matched or newly added row.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class ProblemType_Data
    {
        internal static void Copy(this ProblemType obj, ProblemType to)
        {
            // Each field is assigned only when it differs, so a row whose values already match
            // receives no assignment.
            if (obj.Description != to.Description) { to.Description = obj.Description; }
            if (obj.NumericWeight != to.NumericWeight) { to.NumericWeight = obj.NumericWeight; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
        }

        internal static void Copy(this ProblemType obj, ISparx db)
        {
            var to = db.ProblemTypes.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (to == null)
            {
                to = new ProblemType { Id = obj.Id };
                db.ProblemTypes.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<ProblemType> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
