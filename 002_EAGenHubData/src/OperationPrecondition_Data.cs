/*
 * Copies operation preconditions (their Type and Notes) from a source into the database, matching
 * rows by operation id and precondition text. The single-record Copy writes only the fields that
 * differ. The per-item and collection Copy find the matching row for an operation, or create and
 * save one first, then delegate to that field copy. Load maps source operation ids to target ids
 * through an IdMap array, updates matched rows, adds new ones and saves once at the end.
 */
using System;
using System.Collections.Generic;
using EA.Gen.Model;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class OperationPrecondition_Data
    {
        /// <summary>
        /// Compares each field first, so target properties are assigned only when the values
        /// differ.
        /// </summary>
        internal static void Copy(this IOperationPreCondition obj, IOperationPreCondition to)
        {
            if (obj.Type != to.Type)
            {
                to.Type = obj.Type;
            }

            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
        }
        internal static void Copy(this IOperationPreCondition obj, ISparx db, IOperation operation)
        {
            // A row is identified by operation id plus precondition text, so the same text under
            // another operation never matches.
            var to = db.OperationPreConditions.Where(r => r.OperationId == operation.Id && r.PreCondition == obj.PreCondition).FirstOrDefault();

            if (to == null)
            {
                to = db.CreateOperationPreCondition();
                to.OperationId = operation.Id;
                to.PreCondition = obj.PreCondition;

                db.OperationPreConditions.Add(to);
                // Saved right away, so the new row exists before its fields are copied.
                db.SaveChanges();
            }

            obj.Copy(to);
        }
        internal static void Copy(this ICollection<IOperationPreCondition> obj, ISparx db, IOperation operation, bool master = false)
        {
            // Groups this operation's rows by precondition text and keeps the first of any
            // duplicates: rows "A", "A", "B" give {A: first A row, B: B row}.
            var s = db.OperationPreConditions.Where(r => r.OperationId == operation.Id).ToLookup(p => p.PreCondition)
                .Where(e => e.Count() > 0)
                .Select(e => e.First())
                .ToDictionary(p => p.PreCondition);

            foreach (var src in obj.ToArray())
            {
                IOperationPreCondition dst;

                if (!s.ContainsKey(src.PreCondition))
                {
                    dst = db.CreateOperationPreCondition();
                    dst.OperationId = operation.Id;
                    dst.PreCondition = src.PreCondition;

                    db.OperationPreConditions.Add(dst);
                    db.SaveChanges();
                }
                else
                {
                    dst = s[src.PreCondition];
                }

                // Source items that match an existing row update it; all others get the row just
                // created.
                src.Copy(dst);
            }

            if (master)
            {
                // Throws if the source collection holds the same precondition text twice, since
                // ToDictionary rejects duplicate keys.
                var w = obj.Select(r => r.PreCondition).ToDictionary(p => p);

                // With master set, existing rows whose precondition is absent from the source
                // collection are removed.
                db.OperationPreConditions.RemoveRange(
                        s.Where(r => !w.ContainsKey(r.Key)).Select(r => r.Value)
                    );
            }
        }
        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] operationMap)
        {
            try
            {
                using (var progress = new LoadTimer("Loading Operation Preconditions", sourceDb.Repository, db.Repository))
                {
                    // The inner join drops any source row whose OperationId has no From entry in
                    // the map.
                    var t1 = (
                                from a in
                                    (
                                        from s in sourceDb.OperationPreConditions.OrderBy(r => new { r.OperationId, r.PreCondition }).ToArray()
                                        join o in operationMap on s.OperationId equals o.From
                                        select new { s, o }
                                    ).OrderBy(a => a.o.To).ThenBy(a => a.s.PreCondition)
                                select new { s = a.s, o = a.o }
                            ).ToArray();

                    // Left join on the mapped target operation id and precondition, so t is null
                    // when no target row matches.
                    foreach (var f in from a in t1
                        join q in db.OperationPreConditions.OrderBy(r => new { r.OperationId, r.PreCondition }).ToArray()
                            on new { OperationId = a.o.To, a.s.PreCondition } equals new { q.OperationId, q.PreCondition } into j
                        from t in j.DefaultIfEmpty()
                        select new { s = a, t })
                    {
                        if (f.t == null)
                        {
                            progress.New();

                            var t = db.CreateOperationPreCondition();
                            t.OperationId = f.s.o.To;
                            t.PreCondition = f.s.s.PreCondition;
                            // New rows are only added here; they are persisted by the single
                            // SaveChanges after the loop.
                            db.OperationPreConditions.Add(t);

                            f.s.s.Copy(t);
                        }
                        else
                        {
                            progress.Sync();
                            f.s.s.Copy(f.t);
                        }
                    }

                    progress.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception Ex)
            {
                // The error is logged and rethrown, so callers still see the failure.
                Log.Error(Ex, "Element");
                throw;
            }
        }

    }
}
