/*
 * Copies transaction-type rows into the target context. Copy(obj, to) assigns each of its five
 * fields only where the source and target differ. Copy(obj, db) finds the target row by Id, or
 * adds one, and then calls it. The collection overload runs that for each element, and nothing
 * here calls SaveChanges, so the changes stay pending in the context.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class TrxType_Data
    {
        internal static void Copy(
            this TrxType obj, 
            TrxType to)
        {
            if (obj.Description != to.Description)
            {
                to.Description = obj.Description;
            }
            if (obj.NumericWeight != to.NumericWeight)
            {
                to.NumericWeight = obj.NumericWeight;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
            if (obj.TRX != to.TRX)
            {
                to.TRX = obj.TRX;
            }
            if (obj.Style != to.Style)
            {
                to.Style = obj.Style;
            }
        }

        internal static void Copy(
            this TrxType obj, 
            ISparx db)
        {
            // Find the desired TrxType
            var to = db.TrxTypes
                        .Where(r => r.Id == obj.Id)
                        .FirstOrDefault();
            // A missing row is added with the Id of the source row.
            if (to == null)
            {
                to = new TrxType { Id = obj.Id };
                db.TrxTypes.Add(to);
            }

            // Update properties
            Copy(obj, to);
        }

        internal static void Copy(
            this ICollection<TrxType> obj, 
            ISparx db)
        {
            // ToArray takes a snapshot first, so the loop is not disturbed if the collection
            // changes while rows are added to the context.
            foreach (var e in obj.ToArray())
            {
                Copy(e, db);
            }
        }
    }
}
