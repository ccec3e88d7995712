/*
 * Copies users into the target context by Id, updating login, names, department and password where
 * they differ. With deep set, which the collection overload always passes, the user's group
 * memberships are copied next and then its permissions. The user row is therefore found or added
 * before the rows that belong to it are processed.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class User_Data
    {
        internal static void Copy(
            this User obj, 
            User to)
        {
            if (obj.UserLogin != to.UserLogin)
            {
                to.UserLogin = obj.UserLogin;
            }
            if (obj.FirstName != to.FirstName)
            {
                to.FirstName = obj.FirstName;
            }
            if (obj.Surname != to.Surname)
            {
                to.Surname = obj.Surname;
            }
            if (obj.Department != to.Department) 
            {
                to.Department = obj.Department;
            }
            if (obj.Password != to.Password)
            {
                to.Password = obj.Password;
            }
        }

        internal static void Copy(
            this User obj, 
            ISparx db, 
            bool deep = true)
        {
            // Find the desired User
            var to = db.Users
                        .Where(r => r.Id == obj.Id)
                        .FirstOrDefault();
            // A missing user is created with the source Id rather than given a new key.
            if (to == null)
            {
                to = new User
                {
                    Id = obj.Id
                };
                db.Users.Add(to);
            }

            // Update properties
            Copy(obj, to);

            // Groups are processed before permissions; with deep false, only the user's own fields
            // are copied.
            if (deep)
            {
                // Process Groups
                UserGroup_Data.Copy(obj.Groups, db);

                // Process Permissions, copy everything
                Permission_Data.Copy(obj.Permissions, db);
            }
        }

        internal static void Copy(
            this ICollection<User> obj, 
            ISparx db)
        {
            foreach (var e in obj.ToArray())
            {
                Copy(e, db, true);
            }
        }
    }
}
