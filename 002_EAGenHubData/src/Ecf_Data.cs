/*
 * Copies Ecf rows into an ISparx store by Id: the collection overload visits each item, the item
 * overload finds or creates the matching row, and the field copier writes Description, Weight,
 * Value and Notes when they differ.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class Ecf_Data
    {
        internal static void Copy(this Ecf obj, Ecf to)
        {
            if (obj.Description != to.Description)
            {
                to.Description = obj.Description;
            }
            if (obj.Weight != to.Weight)
            {
                to.Weight = obj.Weight;
            }
            if (obj.Value != to.Value)
            {
                to.Value = obj.Value;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
        }

        internal static void Copy(this Ecf obj, ISparx db)
        {
            // A new row carries only the source Id and is saved before its other fields are set.
            Ecf t = db.Ecfs.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (t == null)
            {
                t = new Ecf() { Id = obj.Id };
                db.Ecfs.Add(t);
                db.SaveChanges();
            }
            Copy(obj, t);
        }

        internal static void Copy(this ICollection<Ecf> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                Copy(item, db);
            }
        }
    }
}
