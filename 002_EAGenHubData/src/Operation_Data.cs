/*
 * Synchronises operation records from a source repository into a target one, matching them by
 * GUID. The Copy extensions push field values from one operation onto another, then cascade into
 * its parameters, conditions, tags and cross-references. Get finds or creates a target operation,
 * and Delete removes one together with its dependent rows. Load does a bulk pass: it maps source
 * operations onto target elements through an element IdMap, updates matches or queues new entities
 * for BulkAdd, saves, and returns an operation id map. LoadAll runs that pass first because the
 * child loaders consume its map.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    #region Extensions
    internal static class Operation_Data
    {
        /// <summary>
        /// Each property is assigned only when its value differs from the target's. GUID, Id and
        /// ElementId are never copied, so the target keeps its own identity and owner.
        /// </summary>
        internal static void Copy(this IOperation obj, IOperation to)
        {
            if (obj.Name != to.Name)
            {
                to.Name = obj.Name;
            }
            if (obj.Scope != to.Scope)
            {
                to.Scope = obj.Scope;
            }
            if (obj.Type != to.Type)
            {
                to.Type = obj.Type;
            }
            if (obj.ReturnArray != to.ReturnArray)
            {
                to.ReturnArray = obj.ReturnArray;
            }
            if (obj.Stereotype != to.Stereotype)
            {
                to.Stereotype = obj.Stereotype;
            }
            if (obj.IsStatic != to.IsStatic)
            {
                to.IsStatic = obj.IsStatic;
            }
            if (obj.Concurrency != to.Concurrency)
            {
                to.Concurrency = obj.Concurrency;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
            if (obj.Behaviour != to.Behaviour)
            {
                to.Behaviour = obj.Behaviour;
            }
            if (obj.Abstract != to.Abstract)
            {
                to.Abstract = obj.Abstract;
            }
            if (obj.GenOption != to.GenOption)
            {
                to.GenOption = obj.GenOption;
            }
            if (obj.Synchronized != to.Synchronized)
            {
                to.Synchronized = obj.Synchronized;
            }
            if (obj.Pos != to.Pos)
            {
                to.Pos = obj.Pos;
            }
            if (obj.Const != to.Const)
            {
                to.Const = obj.Const;
            }
            if (obj.Style != to.Style)
            {
                to.Style = obj.Style;
            }
            if (obj.Pure != to.Pure)
            {
                to.Pure = obj.Pure;
            }
            if (obj.Throws != to.Throws)
            {
                to.Throws = obj.Throws;
            }
            if (obj.Classifier != to.Classifier)
            {
                to.Classifier = obj.Classifier;
            }
            if (obj.Code != to.Code)
            {
                to.Code = obj.Code;
            }
            if (obj.IsRoot != to.IsRoot)
            {
                to.IsRoot = obj.IsRoot;
            }
            if (obj.IsLeaf != to.IsLeaf)
            {
                to.IsLeaf = obj.IsLeaf;
            }
            if (obj.IsQuery != to.IsQuery)
            {
                to.IsQuery = obj.IsQuery;
            }
            if (obj.StateFlags != to.StateFlags)
            {
                to.StateFlags = obj.StateFlags;
            }
            if (obj.StyleEx != to.StyleEx)
            {
                to.StyleEx = obj.StyleEx;
            }
        }

        internal static void Copy(this IOperation obj, ISparx db, ISparx sourceDb, IElement element, bool master = false)
        {
            // Get matches on GUID only; the element id is used only when a new row has to be
            // created.
            var o = Operation_Data.Get(db, obj.GUID, element.Id);
            obj.Copy(o);
            obj.Params.Copy(db, sourceDb, o, master);
            obj.PostConditions.Copy(db, o, master);
            obj.PreConditions.Copy(db, o, master);
            obj.Tags.Copy(db, o, master);
            // Cross-references are resolved from the source operation itself, since no target
            // operation is passed in.
            obj.Xrefs(db, sourceDb, master);
        }

        internal static void Copy(this ICollection<IOperation> obj, ISparx db, ISparx sourceDb, IElement element,
            bool master = false)
        {
            // Builds this element's target operations keyed by GUID. Grouping first and keeping
            // one row per GUID stops ToDictionary from throwing when the target holds duplicate
            // GUIDs.
            var operations = db.Operations.Where(r => r.ElementId == element.Id)
                .ToLookup(p => p.GUID)
                .Where(e => e.Count() > 0)
                .Select(e => e.First()).ToDictionary(p => p.GUID);
            // Iterates over a snapshot, so the source collection is not enumerated while child
            // copies run.
            foreach (var o in obj.ToArray())
            {
                IOperation copy;
                if (!operations.ContainsKey(o.GUID))
                {
                    // The GUID is not under this element, so Get searches every element and
                    // creates and saves a new row if nothing matches.
                    copy = Operation_Data.Get(db, o.GUID, element.Id);
                }
                else
                {
                    copy = operations[o.GUID];
                }

                o.Copy(copy);
                o.Params.Copy(db, sourceDb, copy, master);
                o.PostConditions.Copy(db, copy, master);
                o.PreConditions.Copy(db, copy, master);
                o.Tags.Copy(db, copy, master);
                o.Xrefs(db, sourceDb, master);
            }

            // With master set, target operations of this element whose GUID is absent from the
            // source are removed with their parameters, conditions and tags.
            if (master)
            {
                // ToDictionary throws if the source collection contains the same GUID twice.
                var guids = obj.Select(r => r.GUID).ToDictionary(p => p);
                // Removals are only queued on the context here; saving is left to the caller.
                operations.Where(r => !guids.ContainsKey(r.Key)).Select(r => r.Value).Delete(db);
            }
        }

        public static IOperation Get(ISparx db, string guid, int elementId)
        {
            // The lookup is not limited to an element, so an operation found under another element
            // is returned as it is.
            var x = db.Operations.Where(r => r.GUID == guid).FirstOrDefault();
            if (x == null)
            {
                x = db.CreateOperation();
                x.GUID = guid;
                x.ElementId = elementId;
                db.Operations.Add(x);
                // A new row is saved immediately, so it is persisted before parameters, conditions
                // and tags are copied onto it.
                db.SaveChanges();
            }

            return x;
        }


        /// <summary>
        /// Dependent rows are queued for removal before their operation; nothing is saved here.
        /// </summary>
        public static void Delete(this IOperation o, ISparx db)
        {
            db.OperationParams.RemoveRange(o.Params);
            db.OperationPreConditions.RemoveRange(o.PreConditions);
            db.OperationPostConditions.RemoveRange(o.PostConditions);
            db.OperationTags.RemoveRange(o.Tags);
            db.Operations.Remove(o);
        }

        /// <summary>
        /// Enumerates a snapshot, so removals cannot disturb a lazily evaluated query.
        /// </summary>
        public static void Delete(this IEnumerable<IOperation> operations, ISparx db)
        {
            foreach (var o in operations.ToArray())
            {
                o.Delete(db);
            }
        }


        internal static IdMap[] Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                // Holds only newly created entities for the bulk insert; the element map's length
                // is only an initial capacity.
                var exists = new List<IOperation>(elementMap.Length);

                using (var timer = new LoadTimer("Loading Operations", sourceDb.Repository, db.Repository))
                {
                    // The inner join drops source operations whose element is absent from the map.
                    // AsNoTracking keeps the source rows detached, so later edits to them are not
                    // written back to the source database.
                    var records = sourceDb.Operations.AsNoTracking().OrderBy(r => r.ElementId).ToArray()
                        .Join(elementMap
                            , s => s.ElementId
                            , e => e.From
                            , (s, e) => new {s, e})
                        .OrderBy(a => a.s.GUID)
                        .Select(a => new {a.s, a.e}).ToArray();

                    var exist = db.Operations.OrderBy(r => r.GUID);

                    // GroupJoin followed by SelectMany with DefaultIfEmpty forms a left outer
                    // join. Each source record is paired with every target row of the same GUID,
                    // under any element, or with null when none exists.
                    foreach (var a in records.GroupJoin(exist.ToArray(),
                                 s => s.s.GUID,
                                 j => j.GUID,
                                 (s, q) => new {s, q})
                                 .SelectMany(a => a.q.DefaultIfEmpty(),
                                     (a, t) => new {a.s, t}))
                    {
                        if (a.t == null)
                        {
                            timer.New();
                            // New entities go into the list rather than onto the context; BulkAdd
                            // inserts them below.
                            var createEntity = db.CreateOperation();
                            createEntity.ElementId = a.s.e.To;
                            createEntity.GUID = a.s.s.GUID;
                            exists.Add(createEntity);
                            a.s.s.Copy(createEntity);
                        }
                        else
                        {
                            timer.Sync();
                            a.s.s.ElementId = a.s.e.To;
                            // An existing target row is tracked by the context, so these field
                            // changes are written by the SaveChanges below.
                            a.s.s.Copy(a.t);
                        }
                    }

                    timer.Msg("Bulk Add");
                    db.Operations.BulkAdd(exists);
                    // SaveChanges persists the updates to existing rows; the bulk insert has
                    // already handled new ones.
                    timer.Msg("Save");
                    db.SaveChanges();
                    timer.Msg("Mapping");

                    // Runs after saving, so newly inserted rows are present with their ids.
                    // Joining by GUID yields source-to-target pairs ordered by source id: source
                    // operation 7 with GUID G, and a target row with GUID G and Id 42, give
                    // IdMap(7, 42).
                    return records.Join(db.Operations.OrderBy(r => r.GUID).Select(r => new {r.Id, r.GUID}).ToArray(),
                        s => s.s.GUID,
                        t => t.GUID,
                        (s, t) => new {s, t})
                        .OrderBy(a => a.s.s.Id)
                        .Select(a => new IdMap(a.s.s.Id, a.t.Id)).ToArray();
                }
            }
            catch (Exception e)
            {
                // Logs the failure and rethrows with the original stack trace.
                Log.Error(e, "Element");
                throw;
            }
        }


        internal static void LoadAll(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            // The operation map must exist before any child loader runs. The parameter and tag
            // loaders receive Clone(true) copies of both contexts, while the pre- and
            // postcondition loaders reuse the same instances.
            var operationMap = Load(db, sourceDb, elementMap);
            OperationParam_Data.Load(db.Clone(true), sourceDb.Clone(true), operationMap);
            OperationPost_Data.Load(db, sourceDb, operationMap);
            OperationPrecondition_Data.Load(db, sourceDb, operationMap);
            OperationTag_Data.Load(db.Clone(true), sourceDb.Clone(true), operationMap);
        }
    }

    #endregion
}
