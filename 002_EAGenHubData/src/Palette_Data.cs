/*
 * Copies palette rows into the db by Id, adding a row when no match exists and then overwriting
 * Name and Type where they differ.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class Palette_Data
    {
        internal static void Copy(this Palette obj, Palette to)
        {
            if (obj.Name != to.Name) { to.Name = obj.Name; }
            if (obj.Type != to.Type) { to.Type = obj.Type; }
        }

        internal static void Copy(this Palette obj, ISparx db)
        {
            // Matched by Id; a new row takes the source Id.
            var to = db.Palettes.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (to == null)
            {
                to = new Palette { Id = obj.Id };
                db.Palettes.Add(to);
                // The save runs right after the Add, before Name and Type are copied, so it stores
                // the new row with its Id alone.
                db.SaveChanges();
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<Palette> obj, ISparx db)
        {
            foreach (var t in obj.ToArray())
            {
                Copy(t, db);
            }
        }
    }
}
