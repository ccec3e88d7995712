/*
 * Upserts resources into the db keyed by Name, copying the organisation, phone, fax, email, roles
 * and notes fields where they differ.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class Resource_Data
    {
        internal static void Copy(this Resource obj, Resource to)
        {
            // Name is the match key and is not copied here. The eight other fields are each
            // assigned only when they differ from the target.
            if (obj.Organisation != to.Organisation) { to.Organisation = obj.Organisation; }
            if (obj.Phone1 != to.Phone1) { to.Phone1 = obj.Phone1; }
            if (obj.Phone2 != to.Phone2) { to.Phone2 = obj.Phone2; }
            if (obj.Mobile != to.Mobile) { to.Mobile = obj.Mobile; }
            if (obj.Fax != to.Fax) { to.Fax = obj.Fax; }
            if (obj.Email != to.Email) { to.Email = obj.Email; }
            if (obj.Roles != to.Roles) { to.Roles = obj.Roles; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
        }

        internal static void Copy(this Resource obj, ISparx db)
        {
            // The first resource row with an equal Name is updated. Without one, a new row is
            // added with the source Name.
            var to = db.Resources.Where(r => r.Name == obj.Name).FirstOrDefault();
            if (to == null)
            {
                to = new Resource { Name = obj.Name };
                db.Resources.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<Resource> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
