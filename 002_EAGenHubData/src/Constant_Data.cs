/*
 * Mirrors named constants into the db store, keyed by ConstantName. A row is created and saved for
 * each missing name before ConstantValue is copied onto it.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class Constant_Data
    {
        internal static void Copy(this Constant obj, Constant to)
        {
            if (obj.ConstantValue != to.ConstantValue) { to.ConstantValue = obj.ConstantValue; }

        }
        internal static void Copy(this Constant obj, ISparx db)
        {
            var exists = db.Constants.Where(r => r.ConstantName == obj.ConstantName).FirstOrDefault();
            if (exists == null)
            {
                exists = new Constant() { ConstantName = obj.ConstantName };
                db.Constants.Add(exists);
                db.SaveChanges();
            }
            obj.Copy(exists);
        }
        /// <summary>
        /// Each item runs the single-item lookup. Stored constants missing from the source are
        /// kept, and value changes are left for the caller to save.
        /// </summary>
        internal static void Copy(this ICollection<Constant> obj, ISparx db)
        {
            var list = obj.ToArray();

            foreach (var p in list)
            {
                p.Copy(db);
            }
        }
    }
}
