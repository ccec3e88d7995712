/*
 * Upserts report definitions into the db by Id, copying every other report setting field by field
 * onto the matched row or a newly added one. A missing row is created with the source Id before
 * the fields are set, and no SaveChanges call is made. The collection overload runs this for each
 * report in a snapshot of the input.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class Report_Data
    {
        internal static void Copy(this Report obj, Report to)
        {
            // Each of these 24 fields, from RootPackage through PDATA4, is assigned only when it
            // differs. Id is left out because it is the match key.
            if (obj.RootPackage != to.RootPackage) { to.RootPackage = obj.RootPackage; }
            if (obj.Filename != to.Filename) { to.Filename = obj.Filename; }
            if (obj.Details != to.Details) { to.Details = obj.Details; }
            if (obj.ProcessChildren != to.ProcessChildren) { to.ProcessChildren = obj.ProcessChildren; }
            if (obj.ShowDiagrams != to.ShowDiagrams) { to.ShowDiagrams = obj.ShowDiagrams; }
            if (obj.Heading != to.Heading) { to.Heading = obj.Heading; }
            if (obj.Requirements != to.Requirements) { to.Requirements = obj.Requirements; }
            if (obj.Associations != to.Associations) { to.Associations = obj.Associations; }
            if (obj.Scenarios != to.Scenarios) { to.Scenarios = obj.Scenarios; }
            if (obj.ChildDiagrams != to.ChildDiagrams) { to.ChildDiagrams = obj.ChildDiagrams; }
            if (obj.Attributes != to.Attributes) { to.Attributes = obj.Attributes; }
            if (obj.Methods != to.Methods) { to.Methods = obj.Methods; }
            if (obj.ImageType != to.ImageType) { to.ImageType = obj.ImageType; }
            if (obj.Paging != to.Paging) { to.Paging = obj.Paging; }
            if (obj.Intro != to.Intro) { to.Intro = obj.Intro; }
            if (obj.Resources != to.Resources) { to.Resources = obj.Resources; }
            if (obj.Constraints != to.Constraints) { to.Constraints = obj.Constraints; }
            if (obj.Tagged != to.Tagged) { to.Tagged = obj.Tagged; }
            if (obj.ShowTag != to.ShowTag) { to.ShowTag = obj.ShowTag; }
            if (obj.ShowAlias != to.ShowAlias) { to.ShowAlias = obj.ShowAlias; }
            if (obj.PDATA1 != to.PDATA1) { to.PDATA1 = obj.PDATA1; }
            if (obj.PDATA2 != to.PDATA2) { to.PDATA2 = obj.PDATA2; }
            if (obj.PDATA3 != to.PDATA3) { to.PDATA3 = obj.PDATA3; }
            if (obj.PDATA4 != to.PDATA4) { to.PDATA4 = obj.PDATA4; }
        }

        internal static void Copy(this Report obj, ISparx db)
        {
            // FirstOrDefault returns null when nothing matches, which leads to the new row. With
            // several rows of one Id, the first is updated.
            var to = db.Reports.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (to == null)
            {
                // The new row is added to db.Reports before its fields are filled in by the copy
                // below, which writes to that same object.
                to = new Report { Id = obj.Id };
                db.Reports.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<Report> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
