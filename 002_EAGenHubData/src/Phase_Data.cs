/*
 * Upserts phases into the db by Id. A missing row is added with the source Id, and then the six
 * phase fields, dates included, are copied where they differ. No SaveChanges call follows the Add.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class Phase_Data
    {
        internal static void Copy(this Phase obj, Phase to)
        {
            if (obj.PhaseName != to.PhaseName) { to.PhaseName = obj.PhaseName; }
            if (obj.PhaseNotes != to.PhaseNotes) { to.PhaseNotes = obj.PhaseNotes; }
            if (obj.PhaseStyle != to.PhaseStyle) { to.PhaseStyle = obj.PhaseStyle; }
            if (obj.StartDate != to.StartDate) { to.StartDate = obj.StartDate; }
            if (obj.EndDate != to.EndDate) { to.EndDate = obj.EndDate; }
            if (obj.PhaseContent != to.PhaseContent) { to.PhaseContent = obj.PhaseContent; }
        }

        internal static void Copy(this Phase obj, ISparx db)
        {
            var to = db.Phases.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (to == null)
            {
                to = new Phase { Id = obj.Id };
                db.Phases.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<Phase> obj, ISparx db)
        {
            // Iterates a snapshot array, so changes made to the collection while copying do not
            // break the loop.
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
