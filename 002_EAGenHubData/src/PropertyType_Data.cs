/*
 * Upserts property types into the db keyed by Property, copying Description and Notes where they
 * differ.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class PropertyType_Data
    {
        internal static void Copy(this PropertyType obj, PropertyType to)
        {
            if (obj.Description != to.Description) { to.Description = obj.Description; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
        }

        internal static void Copy(this PropertyType obj, ISparx db)
        {
            // Lookup is by Property, not Id. A source whose Property matches an existing row
            // updates that row even when its other fields all differ, and the key itself is never
            // overwritten.
            var to = db.PropertyTypes.Where(r => r.Property == obj.Property).FirstOrDefault();
            if (to == null)
            {
                to = new PropertyType { Property = obj.Property };
                db.PropertyTypes.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<PropertyType> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
