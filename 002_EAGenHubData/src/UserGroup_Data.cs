/*
 * Copies user-to-group memberships into the target context, matching rows on the UserID and
 * GroupID pair rather than on a single Id. A missing membership is added with that pair. By
 * default its locks are then copied through Lock_Data, and the collection overload always asks for
 * that deep copy.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class UserGroup_Data
    {
        internal static void Copy(
            this UserGroup obj, 
            UserGroup to)
        {
        }

        internal static void Copy(
            this UserGroup obj, 
            ISparx db, 
            bool deep = true)
        {
            // Find the desired UserGroup
            var to = db.UserGroups
                        .Where(r =>
                               r.UserID == obj.UserID 
                            && r.GroupID == obj.GroupID)
                        .FirstOrDefault();
            if (to == null)
            {
                to = new UserGroup
                {
                    UserID = obj.UserID,
                    GroupID = obj.GroupID
                };
                db.UserGroups.Add(to);
            }

            // Update properties
            Copy(obj, to);

            // With deep false, only the membership row itself is found or added, and its Locks are
            // left alone.
            if (deep)
            {
                // Process Locks, copy everything
                Lock_Data.Copy(obj.Locks, db);
            }
        }

        internal static void Copy(
            this ICollection<UserGroup> obj, 
            ISparx db)
        {
            foreach (var e in obj.ToArray())
            {
                Copy(e, db, true);
            }
        }
    }
}
