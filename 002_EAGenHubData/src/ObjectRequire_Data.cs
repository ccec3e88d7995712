/*
 * Synchronises requirement rows between repositories, matching them by Id, by element and
 * requirement text, or by element mapped through an IdMap. The field-level Copy is the base step,
 * and the other overloads call it. The collection overload can also delete target rows that are
 * absent from the source. Load merges a whole source database into a target: it updates matching
 * rows in place, bulk-adds new ones, and then saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    static class ObjectRequire_Data
    {
        /// <summary>
        /// Assigns only the fields that differ, so the target's unchanged fields are never written;
        /// Id is not copied.
        /// </summary>
        static internal void Copy(this IObjectRequire obj, IObjectRequire to)
        {
            if (obj.ElementId != to.ElementId)
                to.ElementId = obj.ElementId;
            if (obj.Requirement != to.Requirement)
                to.Requirement = obj.Requirement;
            if (obj.ReqType != to.ReqType)
                to.ReqType = obj.ReqType;
            if (obj.Status != to.Status)
                to.Status = obj.Status;
            if (obj.Notes != to.Notes)
                to.Notes = obj.Notes;
            if (obj.Stability != to.Stability)
                to.Stability = obj.Stability;
            if (obj.Difficulty != to.Difficulty)
                to.Difficulty = obj.Difficulty;
            if (obj.Priority != to.Priority)
                to.Priority = obj.Priority;
            if (obj.LastUpdate != to.LastUpdate)
                to.LastUpdate = obj.LastUpdate;
        }
        static internal void Copy(this IObjectRequire obj, ISparx db)
        {
            // Looks the row up by Id; when none exists, a new row is created and added before the
            // fields are copied into it.
            var row = db.ObjectRequires
                        .Where(r => r.Id == obj.Id)
                        .FirstOrDefault();
            if (row == null)
            {
                row = db.CreateObjectRequire();
                db.ObjectRequires.Add(row);
            }
            obj.Copy(row);
        }
        static internal void Copy(this ICollection<IObjectRequire> obj, ISparx db, IElement element, bool master = false)
        {
            // Snapshot of the target rows already attached to this element, keyed by requirement
            // text with one row per text; it is taken before the copies below, so rows they add
            // are never removal candidates.
            var toDict = db.ObjectRequires
                            .Where(r => r.ElementId == element.Id)
                            .ToLookup(p => p.Requirement)
                            .Where(e => e.Count() > 0)
                            .Select(e => e.First())
                            .ToDictionary(p => p.Requirement);
            foreach (var row in obj.ToArray())
            {
                row.Copy(db);
            }
            // In master mode, any target row for the element whose requirement text does not
            // appear in the source collection is removed.
            if (master)
            {
                var fromDict = obj.Select(r => r.Requirement).ToDictionary(p => p);
                db.ObjectRequires.RemoveRange(toDict.Where(r => !fromDict.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }
        static internal void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                using (var timer = new LoadTimer($"Loading Requirements", sourceDb.Repository, db.Repository))
                {
                    // Source rows without an element, or with element id 0, are skipped.
                    var sourceRow = sourceDb.ObjectRequires
                            .Where(r => r.ElementId != null && r.ElementId != 0)
                            .OrderBy(r => new { r.ElementId, r.Requirement })
                            .ToArray();
                    var add = new List<IObjectRequire>(sourceRow.Count());
                    // Inner join on the element map, so source rows whose element has no map entry
                    // are dropped.
                    var targetRow = sourceRow
                                    .Join(elementMap, s => s.ElementId.Value, e => e.From, (s, e) => new { s, e });
                    // Left outer join on the mapped element id plus requirement text. For example,
                    // a source row on element 5 with map entry From 5 To 12 and text "R" pairs
                    // with each target row on element 12 with text "R", or with null if there is
                    // none.
                    var sourceTo = targetRow
                            .GroupJoin(db.ObjectRequires
                                        .Where(r => r.ElementId != null && r.ElementId != 0)
                                        .OrderBy(r => new { r.ElementId, r.Requirement })
                                        .ToArray(), a => new { ElementId = a.e.To, Requirement = a.s.Requirement }, j => new { ElementId = j.ElementId.Value, Requirement = j.Requirement }, (a, q) => new { a, q })
                            .SelectMany(q => q.q.DefaultIfEmpty(), (a, t) => new { s = a.a.s, t, e = a.a.e });
                    foreach (var s in sourceTo)
                    {
                        if (s.t == null)
                        {
                            timer.New();
                            var row = db.CreateObjectRequire();
                            row.Requirement = s.s.Requirement;
                            s.s.Copy(row);
                            // The field copy writes the source element id, so the mapped target
                            // id is set after it.
                            row.ElementId = s.e.To;
                            add.Add(row);
                        }
                        else
                        {
                            // One update per matching target row; the mapped element id overwrites
                            // the source id that Copy wrote.
                            timer.Sync();
                            s.s.Copy(s.t);
                            s.t.ElementId = s.e.To;
                        }
                    }
                    timer.Msg("Bulk Add");
                    db.ObjectRequires.BulkAdd(add);
                    timer.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception e)
            {
                // Failures are logged and rethrown, so the caller still sees the exception;
                // nothing is saved when the exception comes before SaveChanges.
                Log.Error(e, "Element");
                throw;
            }
        }
    }
}
