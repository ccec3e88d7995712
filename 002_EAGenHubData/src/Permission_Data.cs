/*
 * Copies permissions into the db by Id and updates PermissionName. Unless deep is false, it also
 * passes the source's Groups and Users on to their own copy routines.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class Permission_Data
    {
        internal static void Copy(this Permission obj, Permission to)
        {
            if (obj.PermissionName != to.PermissionName) { to.PermissionName = obj.PermissionName; }
        }

        internal static void Copy(this Permission obj, ISparx db, bool deep = true)
        {
            // Matched by Id; a new row takes the source Id.
            var to = db.Permissions.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (to == null)
            {
                to = new Permission { Id = obj.Id };
                db.Permissions.Add(to);
                db.SaveChanges();
            }
            Copy(obj, to);
            if (deep)
            {
                Group_Data.Copy(obj.Groups, db);
                User_Data.Copy(obj.Users, db);
            }
        }

        /// <summary>
        /// Each permission in the collection is copied with deep left at true, so its groups and
        /// users follow it.
        /// </summary>
        internal static void Copy(this ICollection<Permission> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
