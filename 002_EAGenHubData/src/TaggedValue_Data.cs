/*
 * Upserts tagged values by Id, creating a row with the source Id when none exists and then copying
 * element id, base class, value and notes. The collection method repeats this for each item and
 * never removes rows.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class TaggedValue_Data
    {
        internal static void Copy(this TaggedValue obj, TaggedValue to)
        {
            // ElementID is copied too, so a matched row can move to the source's element.
            if (obj.ElementID != to.ElementID) to.ElementID = obj.ElementID;
            if (obj.BaseClass != to.BaseClass) to.BaseClass = obj.BaseClass;
            if (obj.TagValue != to.TagValue) to.TagValue = obj.TagValue;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }

        internal static void Copy(this TaggedValue obj, ISparx db)
        {
            var item = db.TaggedValues.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new TaggedValue();
                item.Id = obj.Id;
                db.TaggedValues.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<TaggedValue> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
