/*
 * Extension methods that upsert Client rows into an ISparx database, matching on Name. The
 * collection overload hands each item to the single-row overload. That overload finds the row by
 * Name, or inserts and saves a new row holding only the Name. It then copies Organisation, phones,
 * Email, Roles and Notes, assigning only fields that differ. No save follows that field copy, so a
 * later SaveChanges on db must persist it.
 */
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class Client_Data
    {
        internal static void Copy(this Client obj, Client to)
        {
            if (obj.Organisation != to.Organisation)
                to.Organisation = obj.Organisation;
            if (obj.Phone1 != to.Phone1)
                to.Phone1 = obj.Phone1;
            if (obj.Phone2 != to.Phone2)
                to.Phone2 = obj.Phone2;
            if (obj.Mobile != to.Mobile)
                to.Mobile = obj.Mobile;
            if (obj.Fax != to.Fax)
                to.Fax = obj.Fax;
            if (obj.Email != to.Email)
                to.Email = obj.Email;
            if (obj.Roles != to.Roles)
                to.Roles = obj.Roles;
            if (obj.Notes != to.Notes)
                to.Notes = obj.Notes;
        }
        internal static void Copy(this Client obj, ISparx db)
        {
            // If several rows share the Name, FirstOrDefault picks one and only that row is
            // updated.
            var c = db.Clients.Where(r => r.Name == obj.Name).FirstOrDefault();
            if (c == null)
            {
                c = new Client { Name = obj.Name };
                db.Clients.Add(c);
                db.SaveChanges();
            }
            Copy(obj, c);
        }
        internal static void Copy(this System.Collections.Generic.ICollection<Client> obj, ISparx db)
        {
            // ToArray takes a snapshot, so the loop does not enumerate the live collection while
            // rows are added to db.
            foreach (var o in obj.ToArray())
                o.Copy(db);
        }
    }
}
