/*
 * Copies element resource assignments into a repository, either from another repository or from an
 * in-memory collection. Records are matched on element id, resource and role. A match is updated
 * field by field; otherwise a new record is created with those three values and then filled. The
 * bulk load maps source element ids to destination ids through an id map and saves once at the
 * end.
 */
namespace EA.Gen.Hub.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EA.Gen.Model;


    internal static class ObjectResource_Data {
        /// <summary>
        /// Each field is assigned only when it differs. Id, Resource and Role are not copied here,
        /// because callers set them when creating a record.
        /// </summary>
        internal static void Copy(this IObjectResource obj, IObjectResource to)
        {
            if (obj.Time != to.Time) {
                to.Time = obj.Time;
            }
            if (obj.Notes != to.Notes) {
                to.Notes = obj.Notes;
            }
            if (obj.PercentComplete != to.PercentComplete) {
                to.PercentComplete = obj.PercentComplete;
            }
            if (obj.DateStart != to.DateStart) {
                to.DateStart = obj.DateStart;
            }
            if (obj.DateEnd != to.DateEnd) {
                to.DateEnd = obj.DateEnd;
            }
            if (obj.History != to.History) {
                to.History = obj.History;
            }
            if (obj.ExpectedHours != to.ExpectedHours) {
                to.ExpectedHours = obj.ExpectedHours;
            }
            if (obj.ActualHours != to.ActualHours) {
                to.ActualHours = obj.ActualHours;
            }
        }

        internal static void Copy(this IObjectResource obj, ISparx db, IElement element)
        {
            // The destination element id, resource and role identify the record, and the first
            // match is used.
            var find = db.ObjectResource.Where(r => r.Id == element.Id && r.Resource == obj.Resource && r.Role == obj.Role).FirstOrDefault();
            if (find == null) {
                find = db.CreateObjectResource();
                find.Id = element.Id;
                find.Resource = obj.Resource;
                find.Role = obj.Role;
                db.ObjectResource.Add(find);
            }
            obj.Copy(find);
        }

        internal static void Copy(this ICollection<IObjectResource> obj, ISparx db, IElement element, bool master = false) {
            // Existing records for the element are keyed by Resource followed by Role. Only the
            // first record per key is kept, so ToDictionary never meets a duplicate key.
            var frag = db.ObjectResource
                .Where(r => r.Id == element.Id)
                .ToLookup(p => p.Resource + p.Role)
                .Where(e => e.Count() > 0)
                .Select(e => e.First())
                .ToDictionary(p => p.Resource + p.Role);
            foreach (var item in obj.ToArray()) {
                IObjectResource find;
                var key = item.Resource + item.Role;
                if (!frag.ContainsKey(key)) {
                    find = db.CreateObjectResource();
                    find.Id = element.Id;
                    find.Resource = item.Resource;
                    find.Role = item.Role;
                    db.ObjectResource.Add(find);
                    // A new record is saved at once, before its fields are copied. Updates to
                    // existing records are not saved by this method.
                    db.SaveChanges();
                }
                else {
                    find = frag[key];
                }
                item.Copy(find);
            }
            // With master set, destination records whose key is not in the collection are removed.
            // Building remainKeys throws if two items in the collection share a key.
            if (master) {
                var remainKeys = obj.Select(r => r.Resource + r.Role).ToDictionary(p => p);
                db.ObjectResource.RemoveRange(frag.Where(r => !remainKeys.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try {
                using (var time = new LoadTimer("Loading Resources", sourceDb.Repository, db.Repository)) {
                    var sourceQuery = sourceDb.ObjectResource;
                    // Source records are sorted and loaded, then inner-joined to the map on From.
                    // A record whose element has no mapping is skipped.
                    var sourceElements = sourceQuery
                        .OrderBy(r => new { r.Id, r.Resource, r.Role })
                        .ToArray()
                        .Join(elementMap, s => s.Id, e => e.From, (s, e) => new { s, e });

                    var destQuery = db.ObjectResource;
                    // This left outer join pairs each source record with the destination records
                    // at the mapped To id that have the same resource and role. It yields null
                    // when none exist.
                    foreach(var r in sourceElements.GroupJoin(destQuery
                             .OrderBy(r => new { r.Id, r.Resource, r.Role })
                             .ToArray(),
                            a => new { To = a.e.To, a.s.Resource, a.s.Role },
                            j => new { To = j.Id, j.Resource, j.Role },
                            (a, q) => new { a, q })
                        .SelectMany(a => a.q.DefaultIfEmpty(), (a, t) => new { a.a.s, t, a.a.e })) {
                        // A null match means nothing exists at the destination, so a record is
                        // created with the mapped id. Otherwise the existing record is updated in
                        // place.
                        if (r.t == null) {
                            time.New();
                            var obj = db.CreateObjectResource();
                            obj.Id = r.e.To;
                            obj.Resource = r.s.Resource;
                            obj.Role = r.s.Role;
                            db.ObjectResource.Add(obj);
                            r.s.Copy(obj);
                        }
                        else {
                            time.Sync();
                            r.s.Copy(r.t);
                        }
                    }
                    time.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception x) {
                // The error is logged and rethrown, so the caller still sees the failure.
                Log.Error(x, "Element");
                throw;
            }
        }
    }
}
