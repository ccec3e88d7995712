  /*
   * Synchronises diagram placements (position, order and style of an element on a diagram) from a
   * source model into a target `ISparx` store. One per-element and one per-diagram overload
   * reconcile a single owner's placements: they match existing target rows by diagram or element
   * GUID, create missing ones through `Diagram_Data.Copy` or `Element_Data.Copy`, then delete
   * surplus rows. `Load` does a bulk pass over all source placements, translating ids through the
   * supplied maps before updating or bulk-adding, then saves.
   */
  using EA.Gen.Model;


using System;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class DiagramObject_Data
    {
        /// <summary>
        /// Writes a property only when its value differs, so unchanged target fields are left
        /// untouched.
        /// </summary>
        internal static void Copy(this IDiagramObject obj, IDiagramObject to)
        {
            if (obj.RectTop != to.RectTop) to.RectTop = obj.RectTop;
            if (obj.RectLeft != to.RectLeft) to.RectLeft = obj.RectLeft;
            if (obj.RectRight != to.RectRight) to.RectRight = obj.RectRight;
            if (obj.RectBottom != to.RectBottom) to.RectBottom = obj.RectBottom;
            if (obj.Sequence != to.Sequence) to.Sequence = obj.Sequence;
            if (obj.ObjectStyle != to.ObjectStyle) to.ObjectStyle = obj.ObjectStyle;
        }

        /// <summary>
        /// Placements read from `db` before the loop are the only candidates for removal, so rows
        /// created in the loop are never deleted.
        /// </summary>
        internal static void Copy(this ICollection<IDiagramObject> obj, ISparx db,
            Func<IProjectEntity, ISparx, bool> filter,
            IElement element, ISparx sourceDb, bool master = false)
        {
            var source = from dd in db.DiagramObjects
                         join d in db.Diagrams on dd.DiagramId equals d.Id
                         where dd.ElementId == element.Id
                         select new { dd, d };
            var placements = source.Select(r => new { r.dd, r.d }).ToArray();
            // Keeps the first placement per diagram GUID; any further rows with the same GUID
            // count as duplicates in the removal steps below. Every placement's GUID is a key, so
            // the `map` lookups below find an entry.
            var map = placements.ToLookup(p => p.d.GUID).
                Where(e => e.Count() > 0).
                Select(e => e.First()).ToDictionary(p => p.d.GUID);
            // Placements with no diagram are skipped, as in the master step below.
            foreach (var o in obj.Where(r => r.Diagram != null).ToArray())
            {
                IDiagramObject dd;
                if (!map.ContainsKey(o.Diagram.GUID))
                {
                    dd = db.CreateDiagramObject();
                    // The diagram is copied into `db` first; if that yields no id, the new
                    // placement is not added, though the geometry copy below still runs on it.
                    dd.DiagramId=Diagram_Data.Copy(o.Diagram, db, filter, sourceDb, master, false);
                    dd.ElementId = element.Id;
                    if (dd.DiagramId.HasValue)
                        db.DiagramObjects.Add(dd);
                }
                else
                {
                    dd = map[o.Diagram.GUID].dd;
                }
                o.Copy(dd);
            }
            // Example: the source has placements on diagrams A and B, and the target has two on A
            // and one on C. B is created and the first A row is updated. The second A row is
            // removed in both modes, and C is removed only when `master` is true.
            if (master)
            {
                var lookup = obj.Where(r => r.Diagram != null).
                            Select(r => r.Diagram.GUID).
                            ToLookup(p => p).
                            Where(i => i.Count() > 0).
                            Select(i => i.First()).
                            ToDictionary(p => p);
                // In master mode, target placements on diagrams the source no longer uses are
                // deleted.
                db.DiagramObjects.RemoveRange(
                              placements.Where(r => !lookup.ContainsKey(r.d.GUID)).
                              Select(r => r.dd));
                // This removes rows that share a GUID with the kept first row but have a different
                // id.
                db.DiagramObjects.RemoveRange(
                    placements.Where(d => d.dd.Id != map[d.d.GUID].dd.Id && lookup.ContainsKey(d.d.GUID)).Select(d => d.dd));
            }
            else
                db.DiagramObjects.RemoveRange(
                              placements.Where(d => !(d.dd.Id == map[d.d.GUID].dd.Id)).
                              Select(d => d.dd));
        }

        internal static void Copy(this ICollection<IDiagramObject> obj, ISparx db,
           Func<IProjectEntity, ISparx, bool> filter,
           IDiagram diagram, ISparx sourceDb, bool master = false)
        {
            var source = from dd in db.DiagramObjects
                         join el in db.Elements on dd.ElementId equals el.Id
                         where dd.DiagramId == diagram.Id
                         select new { dd, el };
            var placements = source.Select(r => new { r.dd, r.el }).ToArray();
            // Same first-row-per-GUID rule as the element overload, keyed here by element GUID.
            var map = placements.ToLookup(p => p.el.GUID).
                Where(e => e.Count() > 0).
                Select(e => e.First()).ToDictionary(p => p.el.GUID);
            foreach (var o in obj.ToArray())
            {
                if (o.Element == null) continue;
                IDiagramObject dd;
                if (!map.ContainsKey(o.Element.GUID) && diagram != null)
                {
                    // A missing element is copied into `db` first; the placement is skipped
                    // entirely when no id comes back.
                    var id = Element_Data.Copy(o.Element, db, filter, sourceDb, false, master, false);
                    if (!id.HasValue) continue;
                    dd = db.CreateDiagramObject();
                    dd.DiagramId = diagram.Id;
                    dd.ElementId = id;
                    db.DiagramObjects.Add(dd);
                    o.Copy(dd);
                }
                else
                {
                    dd = map[o.Element.GUID].dd;
                    o.Copy(dd);
                }
            }
            if (master)
            {
                // The source GUID set drives deletion: target placements whose element is absent
                // from `obj` are dropped in master mode.
                var lookup = obj.Where(r => r.Element != null).
                                Select(r => r.Element.GUID).
                                ToLookup(p => p).
                                Where(i => i.Count() > 0).
                                Select(i => i.First()).
                                ToDictionary(p => p);
                db.DiagramObjects.RemoveRange(
                              placements.Where(r => !lookup.ContainsKey(r.el.GUID)).
                              Select(r => r.dd));
                var remove = placements.Where(d => d.dd.Id != map[d.el.GUID].dd.Id && lookup.ContainsKey(d.el.GUID)).Select(d => d.dd).ToArray();
                db.DiagramObjects.RemoveRange(remove);
            }
            else
                db.DiagramObjects.RemoveRange(
                              placements.Where(d => !(d.dd.Id == map[d.el.GUID].dd.Id)).
                              Select(d => d.dd));
        }

        public static void Load(ISparx db, Func<IProjectEntity, ISparx, bool> filter,
            ISparx sourceDb,
            IdMap[] diagramMap,
            Dictionary<int, IdMap> elementDic)
        {
            try
            {
                using (var timer = new LoadTimer("Loading Diagram Objects", sourceDb.Repository, db.Repository))
                {
                    // Only placements with both ids set take part, because both ids are needed to
                    // translate them through the maps.
                    var sourceList = (from r in sourceDb.DiagramObjects
                                      where r.ElementId != null && r.DiagramId != null
                                      orderby r.DiagramId, r.ElementId
                                      select r).ToArray();
                    var diagramList = new List<IDiagramObject>(sourceList.Length);
                    // Inner joins drop source placements whose diagram or element has no entry in
                    // the maps, translating each `From` id to its target `To` id.
                    var query = from a in
                                    (from s in sourceList
                                     join d in diagramMap on s.DiagramId equals d.From
                                     select new { s, d })
                                join e in elementDic on a.s.ElementId equals e.Value.From
                                select new { a, e };
                    var objList = (from r in db.DiagramObjects
                                   where r.ElementId != null && r.DiagramId != null
                                   orderby r.DiagramId, r.ElementId
                                   select r).ToArray();
                    // This left join matches existing target rows on the translated (diagram,
                    // element) pair; `tu` is null when the target has no such placement.
                    foreach (var k in from a in query
                                      join j in objList
                                          on new { x1 = a.a.d.To, x2 = a.e.Value.To }
                                          equals new { x1 = j.DiagramId.Value, x2 = j.ElementId.Value } into q
                                      from t in q.DefaultIfEmpty()
                                      select new { a.a.s, tu = t, d = a.a.d, v = a.e.Value })
                    {
                        // New placements are collected and added in one `BulkAdd` after the loop,
                        // not one by one.
                        if (k.tu == null)
                        {
                            timer.New();
                            var dd = db.CreateDiagramObject();
                            dd.ElementId = k.v.To;
                            dd.DiagramId = k.d.To;
                            k.s.Copy(dd);
                            diagramList.Add(dd);
                        }
                        else
                        {
                            // Existing rows are updated in place and saved by `SaveChanges`.
                            timer.Sync();
                            k.s.Copy(k.tu);
                        }
                    }
                    timer.Msg("Bulk Add");
                    db.DiagramObjects.BulkAdd(diagramList);
                    timer.Msg("Save");
                    // A single save commits both the in-place updates and the bulk-added rows.
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so callers still see the exception.
                Log.Error(ex, "Element");
                throw;
            }
        }
    }
}
