/*
 * Upserts ComplexityType rows into an ISparx database, matching on Complexity. A missing row is
 * inserted and saved at once. Then NumericWeight is copied only if it differs, and that change is
 * left for a later SaveChanges.
 */
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class ComplexityType_Data
    {
        internal static void Copy(this ComplexityType obj, ComplexityType to)
        {
            if (obj.NumericWeight != to.NumericWeight)
                to.NumericWeight = obj.NumericWeight;
        }
        internal static void Copy(this ComplexityType obj, ISparx db)
        {
            var c = db.ComplexityTypes.Where(r => r.Complexity == obj.Complexity).FirstOrDefault();
            if (c == null)
            {
                c = new ComplexityType { Complexity = obj.Complexity };
                db.ComplexityTypes.Add(c);
                db.SaveChanges();
            }
            Copy(obj, c);
        }
        internal static void Copy(this System.Collections.Generic.ICollection<ComplexityType> obj, ISparx db)
        {
            // The loop runs over an array snapshot of the collection, not the collection itself.
            foreach (var o in obj.ToArray())
                o.Copy(db);
        }
    }
}
