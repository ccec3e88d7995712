/*
 * Upserts Tcf rows by Id, adding one with the source Id when no stored row matches, then copying
 * description, weight, value and notes onto it. The collection method applies this to each item
 * and deletes nothing.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class Tcf_Data
    {
        /// <summary>
        /// Only differing fields are assigned, and the Id key is left alone.
        /// </summary>
        internal static void Copy(this Tcf obj, Tcf to)
        {
            if (obj.Description != to.Description) to.Description = obj.Description;
            if (obj.Weight != to.Weight) to.Weight = obj.Weight;
            if (obj.Value != to.Value) to.Value = obj.Value;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }

        internal static void Copy(this Tcf obj, ISparx db)
        {
            var item = db.Tcfs.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new Tcf();
                item.Id = obj.Id;
                db.Tcfs.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<Tcf> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
