/*
 * Upserts test plans by Id. Each source plan is matched to the stored row with the same Id, or a
 * new row with that Id is added, after which category, name, author, notes and the TestPlan field
 * are copied across. No stored plan is removed.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class TestPlans_Data
    {
        /// <summary>
        /// Writes only fields whose values differ, and leaves Id alone.
        /// </summary>
        internal static void Copy(this TestPlans obj, TestPlans to)
        {
            if (obj.Category != to.Category) to.Category = obj.Category;
            if (obj.Name != to.Name) to.Name = obj.Name;
            if (obj.Author != to.Author) to.Author = obj.Author;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
            if (obj.TestPlan != to.TestPlan) to.TestPlan = obj.TestPlan;
        }

        internal static void Copy(this TestPlans obj, ISparx db)
        {
            var item = db.TestPlans.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new TestPlans();
                item.Id = obj.Id;
                db.TestPlans.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<TestPlans> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
