/*
 * Copies risk rows, keyed by element id and risk name, into the ISparx database, either from a
 * caller's collection or in bulk from a source database. Each path finds or creates the target row
 * and then passes it to the field-level Copy, which writes only fields whose values differ. New
 * rows are saved at different times: the collection path saves each one at once, the bulk load
 * saves once at the end, and the single-item path leaves saving to the caller.
 */
namespace EA.Gen.Hub.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EA.Gen.Model;


    internal static class ObjectRisk_Data
    {
        /// <summary>
        /// ElementId and Risk are not copied because they are the row's key; the other fields are
        /// assigned only when their values differ, so equal fields are never written.
        /// </summary>
        internal static void Copy(this IObjectRisk obj, IObjectRisk to)
        {
            if (obj.RiskType != to.RiskType)
            {
                to.RiskType = obj.RiskType;
            }

            if (obj.EValue != to.EValue)
            {
                to.EValue = obj.EValue;
            }

            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
        }

        internal static void Copy(this IObjectRisk obj, ISparx db, IElement element)
        {
            // Matches on both the element id and the risk name; if several rows match, the first
            // one is updated.
            var rs = db.ObjectRisks.Where(r => r.ElementId == element.Id && r.Risk == obj.Risk).FirstOrDefault();

            if (rs == null)
            {
                rs = db.CreateObjectRisk();
                rs.ElementId = element.Id;
                rs.Risk = obj.Risk;
                db.ObjectRisks.Add(rs);
            }

            obj.Copy(rs);
        }

        /// <summary>
        /// Build a map from risk name to the element's first row with that name; any further rows
        /// with the same name are not updated here.
        /// </summary>
        internal static void Copy(this ICollection<IObjectRisk> obj, ISparx db, IElement element, bool master = false)
        {
            Dictionary<string, IObjectRisk> map =
                db.ObjectRisks.Where(r => r.ElementId == element.Id).ToLookup(p => p.Risk)
                  .Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => p.Risk);

            foreach (IObjectRisk s in obj.ToArray())
            {
                IObjectRisk t;
                if (!map.ContainsKey(s.Risk))
                {
                    t = db.CreateObjectRisk();
                    t.ElementId = element.Id;
                    t.Risk = s.Risk;
                    db.ObjectRisks.Add(t);
                    // The save happens inside the loop, so each new row is stored before the next
                    // item is handled.
                    db.SaveChanges();
                }
                else
                {
                    t = map[s.Risk];
                }

                s.Copy(t);
            }

            if (master)
            {
                // Here every risk name in obj must be unique, because ToDictionary throws on a
                // duplicate key.
                var list = obj.Select(r => r.Risk).ToDictionary(p => p);
                // With master set, the element's rows whose names no longer appear in obj are
                // removed; this covers only the first row of each name taken into the map.
                db.ObjectRisks.RemoveRange(map.Where(r => !list.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                using (var timerA = new LoadTimer("Loading Risk", sourceDb.Repository, db.Repository))
                {
                    // Only source risks whose ElementId appears as an elementMap From value take
                    // part; for example, a source risk on element 5 with a map entry of 5 to 12 is
                    // carried to element 12.
                    var elementRisks =
                        sourceDb.ObjectRisks.OrderBy(r => new { r.ElementId, r.Risk }).ToArray()
                                .Join(elementMap, s => s.ElementId, e => e.From, (s, e) => new { s, e }).ToArray();

                    // The group join looks for target rows with the mapped element id and the same
                    // risk name; DefaultIfEmpty gives a null target when none exists, and several
                    // matches give one update each.
                    foreach (var join in elementRisks
                                         .GroupJoin(
                                                    db.ObjectRisks.OrderBy(r => new { r.ElementId, r.Risk }).ToArray(),
                                                    a => new { ElementId = a.e.To, a.s.Risk },
                                                    j => new { ElementId = j.ElementId, j.Risk },
                                                    (a, q) => new { a, q = q.DefaultIfEmpty() })
                                         .SelectMany(a => a.q, (a, t) => new { s = a.a.s, t, e = a.a.e }))
                    {
                        if (join.t == null)
                        {
                            timerA.New();
                            var t = db.CreateObjectRisk();
                            t.ElementId = join.e.To;
                            t.Risk = join.s.Risk;
                            db.ObjectRisks.Add(t);
                            join.s.Copy(t);
                        }
                        else
                        {
                            timerA.Sync();
                            join.s.Copy(join.t);
                        }
                    }

                    // All new and changed rows are saved together in one call.
                    timerA.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception er)
            {
                // Failures are logged and then rethrown, so the caller still receives the error.
                Log.Error(er, "Element");
                throw;
            }
        }
    }
}
