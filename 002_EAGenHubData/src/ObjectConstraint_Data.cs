/*
 * Copies object constraint rows onto elements in a target database in three ways: a single
 * constraint, a collection for one element, or a bulk load from a source database through an
 * element id map. Each way finds a target row by element id, constraint and constraint type. If
 * none exists, it creates and adds one. It then uses the two-argument Copy to transfer weight,
 * notes and status. When master is set, the collection form also deletes the element's target rows
 * that are absent from the input, and Load saves once at the end inside a timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
   internal static class ObjectConstraint_Data
   {
      /// <summary>
      /// Copies only weight, notes and status and leaves the identity fields (element, constraint,
      /// type) to the caller. Each field is assigned only when it differs, so an unchanged row gets
      /// no writes.
      /// </summary>
      internal static void Copy(
         this IObjectConstraint obj, 
         IObjectConstraint to)
      {
         if (obj.Weight != to.Weight) to.Weight = obj.Weight;
         if (obj.Notes != to.Notes) to.Notes = obj.Notes;
         if (obj.Status != to.Status) to.Status = obj.Status;
      }
      /// <summary>
      /// Upserts one constraint onto the element by taking the first row that matches element id,
      /// constraint text and type, or creating one if none matches. Changes are not saved here.
      /// </summary>
      internal static void Copy(
         this IObjectConstraint obj,
         ISparx db,
         IElement element)
      {
         var row = db
            .ObjectConstraints
            .Where(r =>
               r.ElementId == element.Id &&
               r.Constraint == obj.Constraint &&
               r.ConstraintType == obj.ConstraintType)
            .FirstOrDefault();
         ;
         if (row == null)
         {
            row = db.CreateObjectConstraint();
            row.ElementId = element.Id;
            row.Constraint = obj.Constraint;
            row.ConstraintType = obj.ConstraintType;
            db.ObjectConstraints.Add(row);
         }
         Copy(obj, row);
      }
      /// <summary>
      /// Upserts each constraint in the collection for the element. Existing rows are keyed by
      /// constraint text joined to type, keeping the first row per key; for example, constraint "x
      /// &gt; 0" with type "Invariant" gives the key "x &gt; 0Invariant".
      /// </summary>
      internal static void Copy(
         this ICollection<IObjectConstraint> obj,
         ISparx db,
         IElement element,
         bool master = false)
      {
         var to = db
            .ObjectConstraints
            .Where(r => r.ElementId == element.Id)
            .ToLookup(
               p => p.Constraint + p.ConstraintType)
            .Where(e => e.Count() > 0)
            .Select(e => e.First())
            .ToDictionary(p => p.Constraint + p.ConstraintType)
         ;
         // ToArray takes a snapshot of the collection before iterating over it.
         foreach (var from in obj.ToArray())
         {
            IObjectConstraint row;
            string key = from.Constraint + from.ConstraintType;
            if (!to.ContainsKey(key))
            {
               row = db.CreateObjectConstraint();
               row.ElementId = element.Id;
               row.Constraint = from.Constraint;
               row.ConstraintType = from.ConstraintType;
               db.ObjectConstraints.Add(row);
               // Each new row is saved as soon as it is added, inside the loop.
               db.SaveChanges();
            }
            else
            {
               row = to[key];
            }
                
            Copy(from, row);
         }

         // With master set, any row of the element whose key is not in the input collection is
         // removed, so the input becomes the element's full set. This removal is not saved here.
         if (master)
         {
            IDictionary<string,string> from = obj
               .Select(r => r.Constraint + r.ConstraintType)
               .ToDictionary(p => p);
            db.ObjectConstraints.RemoveRange(
               to
                  .Where(r => !from.ContainsKey(r.Key))
                  .Select(r => r.Value)
            );
         }

      }

      /// <summary>
      /// Loads constraints from sourceDb into db, translating each row's element id through
      /// elementMap (From to To). Rows with a null or empty constraint or type are skipped. Source
      /// rows whose element has no map entry are dropped by the inner join.
      /// </summary>
      internal static void Load(
         ISparx db,
         ISparx sourceDb,
         IdMap[] elementMap
      )
      {
         try
         {
            using (var timer = new LoadTimer(
               "Loading Constraint",
                  sourceDb.Repository,
                  db.Repository))
            {
               var query = from r in sourceDb.ObjectConstraints
                           where r.ConstraintType != null &&
                                 r.ConstraintType != "" &&
                                 r.Constraint != null &&
                                 r.Constraint != ""
                           orderby new { r.ElementId, r.Constraint, r.ConstraintType }
                           select r;

               var models = from r in query.ToArray()
                            join em in elementMap on r.ElementId equals em.From
                            select new { Source = r, Map = em }
                                        ;
               // Left join against all target rows on mapped element id, constraint and type. A
               // null Target means the constraint does not exist in db yet.
               var newModels = from mo in models
                               join m in (
                                       from r in db.ObjectConstraints
                                        orderby new { r.ElementId, r.Constraint, r.ConstraintType }
                                        select r).ToArray()
                               on
                                        new { ElementId = mo.Map.To, Constraint = mo.Source.Constraint, ConstraintType = mo.Source.ConstraintType } equals
                                        new { ElementId = m.ElementId, Constraint = m.Constraint, ConstraintType = m.ConstraintType } into gj
                               from row in gj.DefaultIfEmpty()
                               select new { Target = row, Source = mo.Source, Map = mo.Map }
                              ;
               foreach (var join in newModels)
               {
                  // The timer is told whether each row is new or synced before the row is written.
                  if (null == join.Target)
                  {
                     timer
                        .New();

                     var row = db.CreateObjectConstraint();
                     row.ElementId = join.Map.To;
                     row.Constraint = join.Source.Constraint;
                     row.ConstraintType = join.Source.ConstraintType;
                     db.ObjectConstraints.Add(row);
                     Copy(join.Source, row);
                  }
                  else
                  {
                     timer
                        .Sync();

                     Copy(join.Source, join.Target);
                  }
               }
               timer
                  .Msg("Save");

               // All adds and updates from the loop are saved in one call.
               db.SaveChanges();
            }
         }
         catch (Exception ex)
         {
            // The error is logged and rethrown, so the caller still sees the failure.
            Log.Error(ex, "Element");
            throw;
         }

      }
   }
}
