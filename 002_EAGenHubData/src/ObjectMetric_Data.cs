/*
 * Copies object metric rows between repositories, matching them by element id and metric name. The
 * two Copy overloads find or create the destination row for an element and then pass it to the
 * field-level Copy, which writes type, value and notes. The collection overload can also delete
 * destination metrics missing from the source. Load pairs each source metric with its mapped
 * destination element, then creates or updates rows and saves once at the end. Load and the
 * collection Copy skip rows whose metric name or type is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EA.Gen.Model;


namespace EA.Gen.Hub.Data
{

     static class ObjectMetric_Data
    {
        /// <summary>
        /// Each field is assigned only when it differs, and Metric and ElementId are never touched.
        /// </summary>
        internal static void Copy(this IObjectMetric obj, IObjectMetric to)
        {
            if (obj.MetricType != to.MetricType) to.MetricType = obj.MetricType;
            if (obj.EValue != to.EValue) to.EValue = obj.EValue;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }
        internal static void Copy(this IObjectMetric obj, ISparx db, IElement element)
        {
            // Lookup uses element and name only, so if several rows match, the first returned is
            // updated.
            IObjectMetric e = db.ObjectMetrics.Where(r => r.ElementId == element.Id && r.Metric == obj.Metric).FirstOrDefault();
            if (e == null)
            {
                e = db.CreateObjectMetric();
                e.ElementId = element.Id;
                e.Metric = obj.Metric;
                db.ObjectMetrics.Add(e);
            }
            obj.Copy(e);
        }
        internal static void Copy(this ICollection<IObjectMetric> obj, ISparx db, IElement element, bool master = false)
        {
            // Duplicate names are reduced to their first row, so ToDictionary gets unique keys.
            Dictionary<string, IObjectMetric> d = db.ObjectMetrics.Where(r => r.ElementId == element.Id && r.Metric != null && r.MetricType != null && r.Metric != "" && r.MetricType != "")
                .ToLookup(p => p.Metric)
                .Where(e => e.Count() > 0)
                .Select(e => e.First())
                .ToDictionary(p => p.Metric);
            foreach (var x in obj.ToArray())
            {
                IObjectMetric nw;
                if (!d.ContainsKey(x.Metric))
                {
                    // Each new row is saved at once, before the next source metric is handled.
                    nw = db.CreateObjectMetric();
                    nw.ElementId = element.Id;
                    nw.Metric = x.Metric;
                    db.ObjectMetrics.Add(nw);
                    db.SaveChanges();
                }
                else nw = d[x.Metric];
                x.Copy(nw);
            }
            if(master)
            {
                // Source metric names must be unique here, as ToDictionary throws on a repeated
                // key.
                Dictionary<string, string> rm = obj.Select(r => r.Metric).ToDictionary(p => p);
                // Removals are not saved here; the caller's next SaveChanges commits them.
                db.ObjectMetrics.RemoveRange(d.Where(r => !rm.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                using (LoadTimer timer = new LoadTimer("Loading Metrics", sourceDb.Repository, db.Repository))
                {
                    IQueryable<IObjectMetric> list1 = sourceDb.ObjectMetrics.Where(r => r.Metric != null && r.MetricType != null && r.Metric != "" && r.MetricType != "");
                    var source = list1.OrderBy(r => new { r.ElementId, r.MetricType }).ToArray();
                    // Source metrics whose element has no map entry are dropped, and an element
                    // mapped to several targets yields one pair per target.
                    var join1 = source.Join(elementMap, s => s.ElementId, e => e.From, (s, e) => new { s, e });
                    IQueryable<IObjectMetric> list2 = db.ObjectMetrics.Where(r => r.Metric != null && r.MetricType != null && r.Metric != "" && r.MetricType != "");
                    var destination = list2.OrderBy(r => new { r.ElementId, r.MetricType }).ToArray();
                    // Left outer join on target element, name and type. For example, source (5,
                    // "Cost", "Money") with map 5→12 finds destination (12, "Cost", "Money"). If
                    // the destination type differs, t is null and a second "Cost" row is added.
                    var join = join1.GroupJoin(destination,
                        a => new { ElementId = a.e.To, a.s.Metric, a.s.MetricType },
                        t => new { t.ElementId, t.Metric, t.MetricType },
                        (a, q) => new { a, q }).SelectMany(p => p.q.DefaultIfEmpty(), (a, t) => new { s = a.a.s, t, e = a.a.e });
                    foreach (var i in join)
                    {
                        if (i.t == null)
                        {
                            timer.New();
                            IObjectMetric metric = db.CreateObjectMetric();
                            metric.ElementId = i.e.To;
                            metric.Metric = i.s.Metric;
                            metric.MetricType = i.s.MetricType;
                            db.ObjectMetrics.Add(metric);
                            // MetricType already matches, so this copies only value and notes.
                            i.s.Copy(metric);
                        }
                        else
                        {
                            timer.Sync();
                            i.s.Copy(i.t);
                        }
                    }
                    timer.Msg("Save");
                    // This single save commits all inserts and updates.
                    db.SaveChanges();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Element");
                // Rethrows after logging and keeps the original stack.
                throw;
            }
        }
    }

}
