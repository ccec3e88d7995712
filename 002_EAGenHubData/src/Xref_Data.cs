/*
 * Synchronises cross-reference rows from a source context into a target context, keyed by Id.
 * Copy(obj, to) updates twelve fields where they differ, and the single-row and collection Copy
 * overloads find or add target rows one by one. Load instead pairs every source row with its
 * target in memory, updates the matches, adds the rest in one AddRange and saves once. Xrefs
 * handles only the rows whose Client or Supplier is a given GUID, and when master is true it also
 * removes target rows for that GUID that the source lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class Xref_Data
    {
        internal static void Copy(
            this Xref obj, 
            Xref to)
        {
            if (obj.Name != to.Name)
            {
                to.Name = obj.Name;
            }
            if (obj.Type != to.Type)
            {
                to.Type = obj.Type;
            }
            if (obj.Visibility != to.Visibility)
            {
                to.Visibility = obj.Visibility;
            }
            if (obj.Namespace != to.Namespace)
            {
                to.Namespace = obj.Namespace;
            }
            if (obj.Requirement != to.Requirement)
            {
                to.Requirement = obj.Requirement;
            }
            if (obj.Constraint != to.Constraint)
            {
                to.Constraint = obj.Constraint;
            }
            if (obj.Behavior != to.Behavior)
            {
                to.Behavior = obj.Behavior;
            }
            if (obj.Partition != to.Partition)
            {
                to.Partition = obj.Partition;
            }
            if (obj.Description != to.Description)
            {
                to.Description = obj.Description;
            }
            // GUID is not expected to change
            if (obj.Client != to.Client)
            {
                to.Client = obj.Client;
            }
            if (obj.Supplier != to.Supplier)
            {
                to.Supplier = obj.Supplier;
            }
            if (obj.Link != to.Link)
            {
                to.Link = obj.Link;
            }
        }

        internal static void Copy(
            this Xref obj, 
            ISparx db)
        {
            // Find the desired Xref
            var to = db.Xrefs
                        .Where(r => r.Id == obj.Id)
                        .FirstOrDefault();
            if (to == null)
            {
                to = new Xref
                {
                    Id = obj.Id
                };
                db.Xrefs.Add(to);
            }

            // Update properties
            Copy(obj, to);
        }

        internal static void Copy(
            this ICollection<Xref> obj, 
            ISparx db)
        {
            foreach (var e in obj.ToArray())
            {
                Copy(e, db);
            }
        }

        internal static void Load(
            ISparx db, 
            ISparx sourceDb, 
            int sizeHint)
        {
            try
            {
                // sizeHint only presets the list's capacity; a negative value makes the List
                // constructor throw, and that is logged and rethrown like any other failure.
                var objs = new List<Xref>(sizeHint);

                // Create a timer
                using (var timer = new LoadTimer(
                    $"Loading Xref",
                    sourceDb.Repository,
                    db.Repository))
                {
                    // Sync over
                    foreach (var pair in
                    // Find matches in target database
                    (from s in sourceDb.Xrefs.AsNoTracking().OrderBy(r => r.Id).ToArray()
                     join t in db.Xrefs.OrderBy(r => r.Id).ToArray() on s.Id equals t.Id into g
                     from j in g.DefaultIfEmpty()
                     select Util.ToTu(s, j)))
                    {
                        // Both tables are read into arrays ordered by Id, so the join is a left
                        // outer join done in memory, and a source row with no target of the same
                        // Id arrives with Item2 null. Example: with source Ids 1, 2 and 3 and
                        // target Ids 2 and 3, row 1 is new, and rows 2 and 3 update their tracked
                        // targets.
                        if (pair.Item2 == null)
                        {
                            timer.New();

                            // New Xref
                            var xrefsystem = new Xref();
                            // The new row keeps the source Id and is only collected here, so all
                            // new rows reach the context together in one AddRange.
                            xrefsystem.Id = pair.Item1.Id;
                            Copy(pair.Item1, xrefsystem);
                            objs.Add(xrefsystem);
                        }
                        else
                        {
                            timer.Sync();

                            // Update Xref
                            Copy(pair.Item1, pair.Item2);
                        }
                    }

                    // Add new xrefs in one fell swoop
                    timer.Msg("Bulk Add");
                    db.Xrefs.AddRange(objs);

                    // Save in one hit
                    timer.Msg("Save");
                    // This single SaveChanges writes both the inserts and the edits made to the
                    // tracked target rows.
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Element");
                // A bare throw rethrows the same exception, with its stack trace, once it has been
                // logged.
                throw;
            }
        }

        /// <summary>
        /// targetRefs holds the rows read from sourceDb, keyed by Id, and each of them goes through
        /// the single-row Copy. Example: with source Ids 1 and 2 and target Ids 2 and 3 for this
        /// GUID, 1 is added, 2 is updated and, under master, 3 is removed. Removals, like the
        /// copies, are only marked in the context and are not saved here.
        /// </summary>
        internal static void Xrefs(
            this IGuid obj,
            ISparx db,
            ISparx sourceDb,
            bool master)
        {
            // Get all interesting xrefs in source
            var targetRefs = sourceDb.Xrefs
                                .Where(r => r.Client == obj.GUID || r.Supplier == obj.GUID)
                                .ToDictionary(p => p.Id);

            // Copy them over
            foreach (var pair in targetRefs)
            {
                pair.Value.Copy(db);
            }

            // Delete them if we're master
            if (master)
            {
                // Find the existing records
                var srcRefs = db.Xrefs
                    .Where(r => r.Client == obj.GUID || r.Supplier == obj.GUID)
                    .ToList();

                // Delete those records that do not exist in target set
                db.Xrefs.RemoveRange(
                    srcRefs.Where(r => !targetRefs.ContainsKey(r.Id)));
            }
        }
    }
}
