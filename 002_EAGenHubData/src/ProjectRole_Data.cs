/*
 * Upserts project roles into the db keyed by Role, copying Description and Notes onto the first
 * row with that Role or onto a new one.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class ProjectRole_Data
    {
        internal static void Copy(this ProjectRole obj, ProjectRole to)
        {
            if (obj.Description != to.Description) { to.Description = obj.Description; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
        }

        internal static void Copy(this ProjectRole obj, ISparx db)
        {
            // No SaveChanges call is made here, unlike the palette and permission copies.
            var to = db.ProjectRoles.Where(r => r.Role == obj.Role).FirstOrDefault();
            if (to == null)
            {
                to = new ProjectRole { Role = obj.Role };
                db.ProjectRoles.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<ProjectRole> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
