/*
 * Upserts scenario types by Id, adding a row with the source Id when none matches and then copying
 * description, weight and notes onto it. The collection method runs this for each item and removes
 * nothing.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class ScenarioType_Data
    {
        internal static void Copy(this ScenarioType obj, ScenarioType to)
        {
            if (obj.Description != to.Description) to.Description = obj.Description;
            if (obj.NumericWeight != to.NumericWeight) to.NumericWeight = obj.NumericWeight;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }

        internal static void Copy(this ScenarioType obj, ISparx db)
        {
            var item = db.ScenarioTypes.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new ScenarioType();
                item.Id = obj.Id;
                db.ScenarioTypes.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<ScenarioType> obj, ISparx db)
        {
            // Enumerates a copy made by ToArray, so the loop doesn't read the collection itself
            // while items are copied.
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
