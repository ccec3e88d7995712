/*
 * Copies categories into an ISparx store, matched on CategoryID. When no row has that id, a new
 * one is created with the source id and saved before the fields are copied. Name, Type and Notes
 * are then written onto the row, each only when it differs. The collection overload applies this
 * to each category in a snapshot of the collection.
 */
namespace EA.Gen.Hub.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using EA.Gen.Model;

    internal static class Category_Data
    {
        internal static void Copy(this Category obj, Category to)
        {
            if (obj.Name != to.Name)
            {
                to.Name = obj.Name;
            }

            if (obj.Type != to.Type)
            {
                to.Type = obj.Type;
            }

            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
        }

        internal static void Copy(this Category obj, ISparx db)
        {
            var to = db.Categories
                .Where(r => r.CategoryID == obj.CategoryID).FirstOrDefault();

            if (to == null)
            {
                to = new Category() { CategoryID = obj.CategoryID };
                db.Categories.Add(to);
                db.SaveChanges();
            }

            obj.Copy(to);
        }

        internal static void Copy(this ICollection<Category> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
