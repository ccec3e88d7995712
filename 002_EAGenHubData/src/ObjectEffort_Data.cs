/*
 * Copies effort records (effort type, value and notes), keyed by element id and effort name, onto
 * matching records in a target database, creating records that do not exist yet. One overload
 * copies a single record, one copies a collection for one element and can remove extras, and Load
 * copies every source effort through an element id map. All paths end in the field-level Copy.
 */
using EA.Gen.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class ObjectEffort_Data
    {

        #region Get
        #endregion

        #region Save
        #endregion

        #region Delete
        #endregion

        #region Find
        #endregion

        #region Copy
        /// <summary>
        /// Assigns only fields whose values differ; ElementId and Effort are never touched, so the
        /// caller must have set them on the target already.
        /// </summary>
        internal static void Copy(this IObjectEffort obj, IObjectEffort to)
        {
            if (obj.EffortType != to.EffortType)
            {
                to.EffortType = obj.EffortType;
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
        internal static void Copy(this IObjectEffort obj, ISparx db, IElement element)
        {
            // The target is matched by element id plus effort name; if none exists, a new record
            // is created, added and then filled by the field copy.
            var to = db.ObjectEfforts.Where(r => r.ElementId == element.Id && r.Effort == obj.Effort).FirstOrDefault();
            if (to == null)
            {
                to = db.CreateObjectEffort();
                to.ElementId = element.Id;
                to.Effort = obj.Effort;
                db.ObjectEfforts.Add(to);

            }
            obj.Copy(to);
        }
        internal static void Copy(this ICollection<IObjectEffort> obj, ISparx db, IElement element, bool master = false)
        {

            // Maps each effort name to the element's first stored record with that name, so later
            // duplicates are ignored, as are records with a null effort.
            var oeDictionay = db.ObjectEfforts.Where(r => r.ElementId == element.Id && r.Effort != null)
                .ToLookup(p => p.Effort)
                .Where(e => e.Count() > 0)
                .Select(e => e.First())
                .ToDictionary(p => p.Effort);
            // ToArray snapshots the collection before it is walked; each record created in the
            // loop is saved at once.
            foreach (var oitem in obj.ToArray())
            {
                IObjectEffort oeTo;
                if (!oeDictionay.ContainsKey(oitem.Effort))
                {
                    oeTo = db.CreateObjectEffort();
                    oeTo.ElementId = element.Id;
                    oeTo.Effort = oitem.Effort;
                    db.ObjectEfforts.Add(oeTo);
                    db.SaveChanges();
                }
                else {
                    oeTo = oeDictionay[oitem.Effort];
                }
                oitem.Copy(oeTo);
            }
            if (master)
            {
                // ToDictionary throws if the incoming collection repeats an effort name.
                var objDictionay = obj.Select(r => r.Effort).ToDictionary(p => p);
                // In master mode, stored records whose effort name is absent from the incoming
                // collection are removed.
                db.ObjectEfforts.RemoveRange(oeDictionay.Where(r => !objDictionay.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }
        #endregion

        #region Load
        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                using (var lt = new LoadTimer("Loading Effort", sourceDb.Repository, db.Repository))
                {
                    var srcq = sourceDb.ObjectEfforts.Where(r => r.Effort != null);
                    // The inner join to the element map drops source efforts whose element has no
                    // mapping.
                    var srce = from r in srcq.OrderBy(r => new { r.ElementId, r.Effort }).ToArray().AsParallel().AsSequential()
                               join e in elementMap on r.ElementId equals e.From
                               select new { s = r, e };
                    var destq = db.ObjectEfforts;
                    var dest = from r in destq.OrderBy(r => new { r.ElementId, r.Effort }).ToArray().AsParallel().AsSequential()
                               select r;
                    // Left join on the mapped element id and effort name: t is null when the
                    // target has no matching record yet.
                    var destk = from a in srce
                                join t in dest on new { ElementId = a.e.To, a.s.Effort } equals new { t.ElementId, t.Effort }
                                into g
                                from i in g.DefaultIfEmpty() //Outer Join Part
                                select new { s = a.s, t = i, a.e };
                    foreach (var i in destk)
                    {
                        // Missing records are created under the mapped element id; existing ones
                        // are updated in place, and everything is saved once after the loop.
                        if (i.t == null)
                        {
                            lt.New();
                            var to = db.CreateObjectEffort();
                            to.ElementId = i.e.To;
                            to.Effort = i.s.Effort;
                            db.ObjectEfforts.Add(to);
                            i.s.Copy(to);
                        }
                        else {
                            lt.Sync();
                            i.s.Copy(i.t);
                        }
                    }
                    lt.Msg("Save");
                    db.SaveChanges();
                }

            }
            catch (Exception ex) {
                // The exception is logged and then rethrown unchanged.
                Log.Error(ex, "Element");
                throw;
            }
        }
        #endregion
    }
}
