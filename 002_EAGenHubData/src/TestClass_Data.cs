/*
 * Upserts TestClass rows by Id, creating a row with the source Id if none is stored and then
 * copying its description. The collection method does this for every item and leaves unmatched
 * stored rows alone.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class TestClass_Data
    {
        /// <summary>
        /// Id is the match key, so Description is the sole field carried over.
        /// </summary>
        internal static void Copy(this TestClass obj, TestClass to)
        {
            if (obj.Description != to.Description) to.Description = obj.Description;
        }

        internal static void Copy(this TestClass obj, ISparx db)
        {
            var item = db.TestClasses.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new TestClass();
                item.Id = obj.Id;
                db.TestClasses.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<TestClass> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
