/*
 * Copies object properties (named values with notes, identified by GUID and attached to elements)
 * into an ISparx database. The single-item Copy overwrites a target's fields; the element-level
 * overloads find or create each target by GUID through Get, which saves at once when it creates
 * one, and in master mode delete the element's properties whose names the source lacks. Load is
 * the bulk path: it maps source element ids to target ids through the IdMap array and pairs each
 * source property with target properties of the same mapped element and name. It updates matches
 * in place and collects unmatched ones for one BulkAdd and one SaveChanges. Properties named
 * StaticResource.SourceName are left out of target-side matching and deletion.
 */
namespace EA.Gen.Hub.Data
{
    using EA.Gen.Hub.Data.Properties;
    using EA.Gen.Model;


    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal static class ObjectProperty_Data
    {
        /// <summary>
        /// Each field is assigned only when it differs, so unchanged values are not written. The
        /// GUID is copied too, so the target takes on the source's identity; ElementId is never
        /// touched here.
        /// </summary>
        internal static void Copy(this IObjectProperty obj, IObjectProperty to)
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

        /// <summary>
        /// Get creates and saves a target bound to the element when none has this GUID. A target
        /// found by GUID keeps its current ElementId, unlike in the collection overload.
        /// </summary>
        internal static void Copy(this IObjectProperty obj, ISparx db, IElement element)
        {
            var target = Get(db, obj.GUID, element.Id);
            Copy(obj, target);
        }

        internal static void Copy(this ICollection<IObjectProperty> obj, ISparx db, IElement element, bool master = false)
        {
            // Snapshot of the element's named properties, keyed by name, taken before any copying.
            // When several share a name only the first is kept, so in master mode the others are
            // never removed.
            var existing = db.ObjectProperties.Where(r => r.ElementId == element.Id && r.Property != StaticResource.SourceName && r.Property != null)
                             .ToLookup(p => p.Property)
                             .Where(e => e.Count() > 0)
                             .Select(e => e.First())
                             .ToDictionary(p => p.Property);

            // Each Get may call SaveChanges when it has to create a row, so new properties are
            // persisted one at a time.
            foreach (var source in obj.ToArray())
            {
                var target = Get(db, source.GUID, element.Id);
                Copy(source, target);

                // A property matched by GUID on a different element is moved onto this one.
                if (target.ElementId != element.Id)
                {
                    target.ElementId = element.Id;
                }
            }

            // The source list becomes authoritative: with existing names {A, B, C} and source
            // names {A, C}, B is removed. The removal is not saved here.
            if (master)
            {
                var ids = obj.Select(r => r.Property)
                             .ToLookup(p => p);

                db.ObjectProperties.RemoveRange(existing.Where(r => !ids.Contains(r.Key) && r.Key != StaticResource.SourceName)
                                                        .Select(r => r.Value));
            }
        }

        /// <summary>
        /// The match is by GUID alone, across every element; elementId is used only when a new row
        /// is created.
        /// </summary>
        public static IObjectProperty Get(ISparx db, string guid, int elementId)
        {
            var target = db.ObjectProperties.Where(r => r.GUID == guid)
                           .FirstOrDefault();

            if (target == null)
            {
                target = db.CreateObjectProperty();
                target.GUID = guid;
                target.ElementId = elementId;
                db.ObjectProperties.Add(target);
                db.SaveChanges();
            }

            return target;
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                using (var t = new LoadTimer("Loading Properties", sourceDb.Repository, db.Repository))
                {
                    // Only properties attached to an element (non-null, non-zero id) are loaded.
                    var source = sourceDb.ObjectProperties.Where(r => r.ElementId.HasValue
                                                                      && r.ElementId != 0)
                                         .OrderBy(r => new
                                                      {
                                                          r.ElementId,
                                                          r.Property
                                                      })
                                         .ToArray();

                    var list = new List<IObjectProperty>(source.Length);

                    // Inner joins drop source properties whose element has no entry in the map, or
                    // whose mapped id names no element in the target database.
                    var joined = source.Join(elementMap, s => s.ElementId.Value, m => m.From,
                                           (s, m) => new
                                                     {
                                                         s,
                                                         m
                                                     })
                                       .Join(db.Elements.ToArray(), a => a.m.To, e => e.Id,
                                           (a, e) => new
                                                     {
                                                         a,
                                                         e
                                                     });

                    // Left outer join on (mapped element id, property name). A source row with no
                    // match yields one pair with a null target; with two same-named target rows,
                    // both are updated.
                    foreach (var s in joined.GroupJoin(db.ObjectProperties.Where(r => r.ElementId.HasValue
                                                                                      && r.ElementId != 0
                                                                                      && r.Property !=
                                                                                      StaticResource.SourceName)
                                                         .OrderBy(r => new
                                                                       {
                                                                           r.ElementId,
                                                                           r.Property
                                                                       })
                                                         .ToArray(), a => new
                                                                          {
                                                                              ElementId = a.a.m.To,
                                                                              a.a.s.Property
                                                                          }, j => new
                                                                                 {
                                                                                     ElementId =
                                                                                         j.ElementId.Value,
                                                                                     j.Property
                                                                                 },
                        (a, q) => new
                                  {
                                      a,
                                      q
                                  })
                        .SelectMany(a => a.q.DefaultIfEmpty(),
                            (a, property) => new
                                             {
                                                 s = a.a.a.s,
                                                 t = property,
                                                 e = a.a.e,
                                                 m = a.a.a.m
                                             }))
                    {
                        // New rows are only collected here and reach the database in the bulk add
                        // below.
                        if (s.t == null)
                        {
                            t.New();
                            // Added
                            var target = db.CreateObjectProperty();
                            // Element and Property are set first; Copy then overwrites the
                            // remaining fields, including GUID, with the source's values.
                            target.Element = s.e;
                            target.Property = s.s.Property;
                            list.Add(target);
                            s.s.Copy(target);
                        }
                        else
                        {
                            t.Sync();
                            // Updated
                            s.s.Copy(s.t);
                        }
                    }

                    t.Msg("Bulk Add");
                    // SaveChanges after BulkAdd persists the in-place updates made during the
                    // loop.
                    db.ObjectProperties.BulkAdd(list);
                    t.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown, so callers still see the original
                // exception.
                Log.Error(ex, "Element");
                throw;
            }
        }
    }
}
