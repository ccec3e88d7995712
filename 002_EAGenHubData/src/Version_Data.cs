/*
 * Copies element version rows into the target context, where each row is identified by the pair
 * ElementID and VersionID. The field copier updates eight columns, from ElementType through
 * ElementXML, wherever they differ. The lookup overload finds or creates the target row and then
 * calls the field copier, and the collection overload runs this for each version. A newly created
 * version is saved at once, before its fields are filled.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class Version_Data
    {
        internal static void Copy(
            this EA.Gen.Model.Version obj,
            EA.Gen.Model.Version to)
        {
            if (obj.ElementType != to.ElementType)
            {
                to.ElementType = obj.ElementType;
            }
            if (obj.Flags != to.Flags)
            {
                to.Flags = obj.Flags;
            }
            if (obj.ExternalFile != to.ExternalFile)
            {
                to.ExternalFile = obj.ExternalFile;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
            if (obj.Owner != to.Owner)
            {
                to.Owner = obj.Owner;
            }
            if (obj.VersionDate != to.VersionDate)
            {
                to.VersionDate = obj.VersionDate;
            }
            if (obj.Branch != to.Branch)
            {
                to.Branch = obj.Branch;
            }
            if (obj.ElementXML != to.ElementXML)
            {
                to.ElementXML = obj.ElementXML;
            }
        }

        internal static void Copy(
            this EA.Gen.Model.Version obj,
            ISparx db)
        {
            // Find the desired Version
            var to = db.Versions
                        .Where(r =>
                            r.ElementID == obj.ElementID
                            && r.VersionID == obj.VersionID)
                        .FirstOrDefault();
            if (to == null)
            {
                to = new EA.Gen.Model.Version
                {
                    ElementID = obj.ElementID,
                    VersionID = obj.VersionID
                };
                db.Versions.Add(to);
                // SaveChanges runs right after Add, so the insert holds only ElementID and
                // VersionID, with the other columns unset, and anything else pending in the
                // context is saved with it. The fields copied below reach the database only on a
                // later SaveChanges.
                db.SaveChanges();
            }

            // Update properties
            Copy(obj, to);
        }

        internal static void Copy(
            this ICollection<EA.Gen.Model.Version> obj,
            ISparx db)
        {
            foreach (var e in obj.ToArray())
            {
                Copy(e, db);
            }
        }
    }
}
