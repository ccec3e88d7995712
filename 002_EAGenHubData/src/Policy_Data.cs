/*
 * Matches policies to db rows by Property and copies Value alone. A missing row is added keyed by
 * the source Property.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class Policy_Data
    {
        internal static void Copy(this Policy obj, Policy to)
        {
            if (obj.Value != to.Value) { to.Value = obj.Value; }
        }

        internal static void Copy(this Policy obj, ISparx db)
        {
            // With several rows sharing a Property, FirstOrDefault picks the first one and the
            // rest are left as they are.
            var to = db.Policies.Where(r => r.Property == obj.Property).FirstOrDefault();
            if (to == null)
            {
                to = new Policy { Property = obj.Property };
                db.Policies.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<Policy> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
