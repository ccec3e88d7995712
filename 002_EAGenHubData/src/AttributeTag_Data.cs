/*
 * Copies attribute tag records from one ISparx store into another, matching tags by GUID. The
 * two-argument Copy copies Property, Value, Notes and GUID onto an existing tag, writing only the
 * fields that differ. The other Copy overloads and Load find or create the destination tag and
 * then call it. Get creates and saves one missing tag at a time. Load instead gathers all new tags
 * for one bulk add and a single save.
 */
namespace EA.Gen.Hub.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EA.Gen.Model;

    internal static class AttributeTag_Data
    {
        /// <summary>
        /// Each field is assigned only when it differs, so tags that already match receive no
        /// writes.
        /// </summary>
        internal static void Copy(this IAttributeTag obj, IAttributeTag to)
        {
            if (obj.Property != to.Property)
            {
                to.Property = obj.Property;
            }

            if (obj.Value != to.Value)
            {
                to.Value = obj.Value;
            }

            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }

            if (obj.GUID != to.GUID)
            {
                to.GUID = obj.GUID;
            }
        }

        internal static void Copy(this IAttributeTag obj, ISparx db, IAttribute attribute)
        {
            // Get matches on GUID alone. A tag with this GUID that is held by another attribute is
            // returned and updated, and its AttributeId is left unchanged.
            var to = AttributeTag_Data.Get(db, obj.GUID, attribute.Id);

            obj.Copy(to);
        }

        /// <summary>
        /// Makes the target attribute's tags match this collection: existing GUIDs are updated, new
        /// ones created, and with master, tags whose GUID is absent here are removed.
        /// </summary>
        internal static void Copy(
            this ICollection<IAttributeTag> obj, ISparx db, IAttribute attribute, bool master = false)
        {
            // When the attribute has several tags with the same GUID, only the first is kept, so
            // ToDictionary does not throw on repeats.
            var data = db.AttributeTags
            .Where(r => r.AttributeId == attribute.Id)
               .ToLookup(p => p.GUID)
               .Where(e => e.Count() > 0)
               .Select(e => e.First())
               .ToDictionary(p => p.GUID);

            // Iterating a snapshot keeps the loop independent of changes to the source collection
            // made while copying.
            foreach (var sourceItem in obj.ToArray())
            {
                IAttributeTag destItem;

                if (!data.ContainsKey(sourceItem.GUID))
                {
                    // Creating the tag here saves it at once.
                    destItem = AttributeTag_Data.Get(db, sourceItem.GUID, attribute.Id);
                }
                else
                {
                    destItem = data[sourceItem.GUID];
                }

                sourceItem.Copy(destItem);
            }

            if (master)
            {
                // ToDictionary throws if the source holds the same GUID twice. For example, with
                // existing tags A and B and source tags A and C: A is updated, C is created, and B
                // is removed.
                var done = obj.Select(r => r.GUID).ToDictionary(p => p);
                db.AttributeTags.RemoveRange(data.Where(r => !done.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        public static IAttributeTag Get(ISparx db, string guid, int id)
        {
            var data = db.AttributeTags.Where(r => r.GUID == guid).FirstOrDefault();

            if (data == null)
            {
                data = db.CreateAttributeTag();
                data.GUID = guid;
                data.AttributeId = id;

                db.AttributeTags.Add(data);

                db.SaveChanges();
            }

            return data;
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] attributeMap)
        {
            try
            {
                using (var task = new LoadTimer("Loading Attribute Tags", sourceDb.Repository, db.Repository))
                {
                    // The inner join on attributeMap skips source tags whose AttributeId has no
                    // From entry. The left join leaves t null when the destination has no tag with
                    // that GUID.
                    var data = sourceDb.AttributeTags.OrderBy(r => r.GUID).ToArray();
                    var newTags = new List<IAttributeTag>();

                    foreach (var x in
                       from s in data
                       join am in attributeMap on s.AttributeId equals am.From
                       join t in db.AttributeTags.OrderBy(r => r.GUID).ToArray() on s.GUID equals t.GUID into q
                       from t in q.DefaultIfEmpty()
                       select new { s, t, am })
                    {
                        if (x.t == null)
                        {
                            task.New();
                            var r = db.CreateAttributeTag();
                            // The destination attribute id comes from the map's To value, not from
                            // the source tag.
                            r.AttributeId = x.am.To;
                            r.GUID = x.s.GUID;
                            x.s.Copy(r);
                            newTags.Add(r);
                        }
                        else
                        {
                            task.Sync();
                            // Existing destination tags are updated in place, and the final
                            // SaveChanges writes them along with the new tags.
                            x.s.Copy(x.t);
                        }
                    }

                    task.Msg("Bulk Add");
                    // New tags are only collected during the loop and inserted together here, not
                    // saved one at a time as Get does.
                    db.AttributeTags.BulkAdd(newTags);
                    task.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Element");
                // The error is logged and then rethrown, so callers still see the failure.
                throw;
            }
        }
    }
}
