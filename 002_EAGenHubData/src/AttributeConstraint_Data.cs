/*
 * Copies attribute constraint records into a target ISparx store, matching rows by attribute id
 * and constraint text. The single-record and collection Copy methods find or create the target
 * row, saving a new row at once before copying Type and Notes into it. With master set, the
 * collection form also removes target rows whose constraint is absent from the source. Load
 * applies the same matching to every source row, translating element and attribute ids through
 * IdMap pairs, updating matches in place and bulk-adding new rows before one final save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;
// ReSharper disable RedundantUsingDirective
// ReSharper restore RedundantUsingDirective

namespace EA.Gen.Hub.Data
{
    internal static class AttributeConstraint_Data
    {
        internal static void Copy(this IAttributeConstraint obj, IAttributeConstraint to)
        {
            // Assigns only when values differ, so unchanged fields are not written.
            if (obj.Type != to.Type) to.Type = obj.Type;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }

        internal static void Copy(this IAttributeConstraint obj, ISparx db, IElement element, IAttribute attribute)
        {
            // If several rows share the attribute and constraint, FirstOrDefault takes one; null
            // means a new row must be created.
            var target =
                db.AttributeConstraints.Where(r => r.AttributeId == attribute.Id && r.Constraint == obj.Constraint).FirstOrDefault();
            if (target == null)
            {
                target = db.CreateAttributeConstraint();
                target.ElementId = element.Id;
                target.AttributeId = attribute.Id;
                target.Constraint = obj.Constraint;
                db.AttributeConstraints.Add(target);
                // Saved immediately so the new row is stored before Type and Notes are copied into
                // it below.
                db.SaveChanges();
            }

            obj.Copy(target);
        }

        internal static void Copy(this ICollection<IAttributeConstraint> obj, ISparx db, IElement element, IAttribute attribute, bool master = false)
        {
            // Grouping by constraint and keeping each group's first row lets ToDictionary succeed
            // even when the target holds duplicate constraint texts for this attribute.
            var map =
                db.AttributeConstraints.Where(r => r.AttributeId == attribute.Id)
                    .ToLookup(p => p.Constraint)
                    .Where(e => e.Count() > 0)
                    .Select(e => e.First())
                    .ToDictionary(p => p.Constraint);
            // Iterates over an array snapshot of the collection rather than the collection itself.
            foreach (var item in obj.ToArray())
            {
                IAttributeConstraint target;
                IAttributeConstraint attributeConstraint;
                if (!map.ContainsKey(item.Constraint))
                {
                    attributeConstraint = db.CreateAttributeConstraint();
                    attributeConstraint.ElementId = element.Id;
                    attributeConstraint.AttributeId = attribute.Id;
                    attributeConstraint.Constraint = item.Constraint;
                    db.AttributeConstraints.Add(attributeConstraint);
                    db.SaveChanges();
                    target = attributeConstraint;
                }
                else
                {
                    target = map[item.Constraint];
                }
                item.Copy(target);
            }
            if (master)
            {
                // Keyed by constraint text so that, below, each existing target row whose
                // constraint does not appear in obj is removed.
                var hash = obj.Select(r => r.Constraint).ToDictionary(p => p);
                db.AttributeConstraints.RemoveRange(
                    map.Where(r => !hash.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap, IdMap[] attributeMap)
        {
            using (var timer = new LoadTimer("Loading Attribute Constrains", sourceDb.Repository, db.Repository))
                try
                {
                    var source =
                        sourceDb.AttributeConstraints.OrderBy(
                            r => new { r.AttributeId, r.Constraint }).ToArray();
                    // Inner joins drop source rows without a mapping; for example, a constraint on
                    // attribute 7 is skipped when no IdMap has From equal to 7.
                    var idMap = source
                        .Join(attributeMap, s => s.AttributeId, a => a.From, (s, a) => new { s, a })
                        .Join(elementMap, a => a.s.ElementId, e => e.From, (a, e) => new { a, e });

                    var results = new List<IAttributeConstraint>();
                    var attributeConstraints = db.AttributeConstraints;
                    // Left outer join against target rows on mapped attribute id plus constraint
                    // text; t is null when the target has no matching row.
                    foreach (var sample in idMap
                        .GroupJoin(
                            attributeConstraints.OrderBy(r => new { r.AttributeId, r.Constraint }), a => new { Id = a.a.a.To, Constrint = a.a.s.Constraint },
                            j => new { Id = j.AttributeId, Constrint = j.Constraint }, (a, q) => new { Left = a, Right = q })
                        .SelectMany(z => z.Right.DefaultIfEmpty(), (z, t) => new { s = z.Left.a.s, t, e = z.Left.e, a = z.Left.a.a }))
                    {
                        if (sample.t == null)
                        {
                            // Each row is counted on the timer as new here or as synced in the
                            // else branch.
                            timer.New();
                            var record = db.CreateAttributeConstraint();
                            record.ElementId = sample.e.To;
                            record.AttributeId = sample.a.To;
                            record.Constraint = sample.s.Constraint;
                            sample.s.Copy(record);
                            results.Add(record);

                        }
                        else
                        {
                            timer.Sync();
                            sample.s.Copy(sample.t);
                        }
                    }
                    timer.Msg("Bulk Add");
                    // New rows are collected and added in one bulk call, then a single save
                    // commits both inserts and in-place updates.
                    db.AttributeConstraints.BulkAdd(results);
                    timer.Msg("Save");
                    db.SaveChanges();
                }
                catch (Exception exception)
                {
                    // Logs and rethrows, so the caller still receives the original exception.
                    Log.Error(exception, "Element");
                    throw;
                }
        }
    }
}
