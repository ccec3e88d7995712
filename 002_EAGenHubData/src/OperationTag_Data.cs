/*
 * Copies operation tags between stores: it copies one tag's Property, VALUE and NOTES onto another
 * tag, a collection onto one operation's tags, or every source-database tag into the target
 * database during a load. Target tags are matched by GUID and created when none exists. Get saves
 * each new tag at once, while Load collects new tags and bulk-adds them before a single save. With
 * master set, the collection copy also deletes the operation's target tags whose GUID is absent
 * from the collection.
 */
using EA.Gen.Model;
using System;
using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class OperationTag_Data
    {
        internal static void Copy(this IOperationTag obj, IOperationTag to)
        {
            // Each field is assigned only when it differs, so matching fields are never written.
            if (obj.Property != to.Property)
            {
                to.Property = obj.Property;
            }

            if (obj.VALUE != to.VALUE)
            {
                to.VALUE = obj.VALUE;
            }

            if (obj.NOTES != to.NOTES)
            {
                to.NOTES = obj.NOTES;
            }
        }

        internal static void Copy(this IOperationTag obj, ISparx db, IOperation operation)
        {
            IOperationTag to = OperationTag_Data.Get(db, obj.GUID, operation.Id);

            obj.Copy(to);
        }

        internal static void Copy(this ICollection<IOperationTag> obj, ISparx db, IOperation operation, bool master)
        {
            // The operation's existing tags are keyed by GUID. Taking the first of each group
            // means a duplicated GUID cannot make ToDictionary throw.
            var exists = db.OperationTags.Where(r => r.OperationId == operation.Id).ToLookup(p => p.GUID).Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => p.GUID);
            foreach (var value in obj.ToArray())
            {
                IOperationTag to;
                if (!exists.ContainsKey(value.GUID))
                {
                    to = OperationTag_Data.Get(db, value.GUID, operation.Id);
                }
                else
                {
                    to = exists[value.GUID];
                }

                value.Copy(to);
            }

            if (master)
            {
                // These are the GUIDs in the source collection. Existing tags outside this set are
                // removed.
                var aguids = obj.Select(r => r.GUID).ToDictionary(p => p, p => p);
                db.OperationTags.RemoveRange(exists.Where(r => !aguids.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        /// <summary>
        /// The lookup matches GUID across all operations. opd is used only when a tag must be
        /// created.
        /// </summary>
        public static IOperationTag Get(ISparx db, string guid, int opd)
        {
            var ret = db.OperationTags.Where(r => r.GUID == guid).FirstOrDefault();
            if (ret == null)
            {
                ret = db.CreateOperationTag();
                ret.GUID = guid;
                ret.OperationId = opd;
                db.OperationTags.Add(ret);
                db.SaveChanges();
            }
            return ret;
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] operationMap)
        {

            try
            {
                using (var t = new LoadTimer("Loading Operation Tags", sourceDb.Repository, db.Repository))
                {
                    // The inner join on the operation map drops source tags whose operation has no
                    // mapping. Each remaining tag keeps its IdMap, so To can be used later.
                    MappedRow<IOperationTag, IdMap>[] osts = sourceDb.OperationTags.OrderBy(r => r.OperationId).ToArray()
                        .Join(operationMap, s => s.OperationId, o => o.From, (s, o) => new MappedRow<IOperationTag, IdMap>(s, o))
                        .OrderBy(a => a.s.GUID).Select(a => new MappedRow<IOperationTag, IdMap>(a.s, a.o)).ToArray();
                    List<IOperationTag> toadd = new List<IOperationTag>();


                    // This is a left outer join by GUID: t is null when the target has no tag with
                    // that GUID.
                    foreach (var join in osts.GroupJoin(db.OperationTags.OrderBy(r => r.GUID).ToArray(),
                        s => s.s.GUID, j => j.GUID, (s, q) => new { s, q }).SelectMany(a => a.q.DefaultIfEmpty(), (a, t) => new { a.s, t }))
                    {
                        if (join.t == null)
                        {
                            t.New();
                            var ost = db.CreateOperationTag();
                            // The new tag is attached to the mapped target operation, not the
                            // source id.
                            ost.OperationId = join.s.o.To;
                            ost.GUID = join.s.s.GUID;
                            toadd.Add(ost);


                            join.s.s.Copy(ost);
                        }
                        else
                        {
                            t.Sync();

                            join.s.s.Copy(join.t);
                        }
                    }

                    t.Msg("Bulk Add");
                    // All new tags go in as one batch and are saved together.
                    db.OperationTags.BulkAdd(toadd);
                    t.Msg("Save");

                    db.SaveChanges();
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, so the caller still sees the failure.
                Log.Error(e, "Element");
                throw;
            }
        }
    }
}
