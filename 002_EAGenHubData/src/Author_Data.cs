/*
 * Copies authors into an ISparx store, keyed by AuthorName. A missing author is added and saved
 * immediately, and then Roles and Notes are copied onto the matching row, but only where they
 * differ. The collection overload repeats this for each author in a snapshot of the collection.
 */
namespace EA.Gen.Hub.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using EA.Gen.Model;

    internal static class Author_Data
    {
        internal static void Copy(this Author obj, Author to)
        {
            if (obj.Roles != to.Roles)
            {
                to.Roles = obj.Roles;
            }

            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
        }

        internal static void Copy(this Author obj, ISparx db)
        {
            var to = db.Authors
                .Where(r => r.AuthorName == obj.AuthorName).FirstOrDefault();

            if (to == null)
            {
                to = new Author() { AuthorName = obj.AuthorName };
                db.Authors.Add(to);
                db.SaveChanges();
            }

            obj.Copy(to);
        }

        internal static void Copy(this ICollection<Author> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
