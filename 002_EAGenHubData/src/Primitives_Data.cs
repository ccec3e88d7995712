/*
 * Upserts primitives into the db keyed by Datatype, copying Description where it differs. A
 * Datatype with no row gets a new one.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class Primitives_Data
    {
        internal static void Copy(this Primitives obj, Primitives to)
        {
            if (obj.Description != to.Description) { to.Description = obj.Description; }
        }

        internal static void Copy(this Primitives obj, ISparx db)
        {
            var to = db.Primitives.Where(r => r.Datatype == obj.Datatype).FirstOrDefault();
            if (to == null)
            {
                // The key is set here and never in the property copy, so an existing row keeps its
                // Datatype.
                to = new Primitives { Datatype = obj.Datatype };
                db.Primitives.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<Primitives> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
