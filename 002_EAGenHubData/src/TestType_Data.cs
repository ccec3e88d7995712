/*
 * Upserts test types by Id, adding a row with the source Id where none matches and then copying
 * description, weight and notes. The collection method applies this to each item and deletes
 * nothing.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class TestType_Data
    {
        internal static void Copy(this TestType obj, TestType to)
        {
            if (obj.Description != to.Description) to.Description = obj.Description;
            if (obj.NumericWeight != to.NumericWeight) to.NumericWeight = obj.NumericWeight;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }

        internal static void Copy(this TestType obj, ISparx db)
        {
            var item = db.TestTypes.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new TestType();
                item.Id = obj.Id;
                db.TestTypes.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<TestType> obj, ISparx db)
        {
            // Enumerates a ToArray copy rather than the collection itself.
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
