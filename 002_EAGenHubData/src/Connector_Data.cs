/*
 * Copies connector records from a source repository (sourceDb) into a target repository (db),
 * matching connectors by GUID. The per-connector Copy runs a filter, copies both end elements and
 * any diagram first, and then writes fields, tags, constraints, cross-references and diagram links
 * onto a target found or created by Get. Load is the bulk path: it maps element ids through a
 * prebuilt IdMap dictionary, bulk-adds new rows, saves, and returns source-to-target id pairs.
 * db.IDCache holds GUID-to-id results shared across calls, and Delete removes only connectors that
 * carry the source-name tag Get attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;
using EA.Gen.Hub.Data.Properties;
using System.Data.Entity;

namespace EA.Gen.Hub.Data
{
    internal static class Connector_Data
    {
        /// <summary>
        /// Copies every mapped field except GUID and DiagramID from obj onto to, assigning a
        /// property only when its value differs, so a target already equal to the source receives
        /// no writes. Start and end element ids come from the parameters rather than from obj,
        /// because ids are local to each repository. For example, if source element 5 maps to
        /// target element 42, the caller passes 42.
        /// </summary>
        internal static void Copy(this IConnector obj, IConnector to, int startId, int endId)
        {
            if (obj.Name != to.Name)
            {
                to.Name = obj.Name;
            }


            if (obj.Direction != to.Direction)
            {
                to.Direction = obj.Direction;
            }

            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }

            if (obj.ConnectorType != to.ConnectorType)
            {
                to.ConnectorType = obj.ConnectorType;
            }

            if (obj.SubType != to.SubType)
            {
                to.SubType = obj.SubType;
            }

            if (obj.SourceCard != to.SourceCard)
            {
                to.SourceCard = obj.SourceCard;
            }

            if (obj.SourceAccess != to.SourceAccess)
            {
                to.SourceAccess = obj.SourceAccess;
            }

            if (obj.SourceElement != to.SourceElement)
            {
                to.SourceElement = obj.SourceElement;
            }

            if (obj.DestCard != to.DestCard)
            {
                to.DestCard = obj.DestCard;
            }

            if (obj.DestAccess != to.DestAccess)
            {
                to.DestAccess = obj.DestAccess;
            }

            if (obj.DestElement != to.DestElement)
            {
                to.DestElement = obj.DestElement;
            }

            if (obj.SourceRole != to.SourceRole)
            {
                to.SourceRole = obj.SourceRole;
            }

            if (obj.SourceRoleType != to.SourceRoleType)
            {
                to.SourceRoleType = obj.SourceRoleType;
            }

            if (obj.SourceRoleNote != to.SourceRoleNote)
            {
                to.SourceRoleNote = obj.SourceRoleNote;
            }

            if (obj.SourceContainment != to.SourceContainment)
            {
                to.SourceContainment = obj.SourceContainment;
            }

            if (obj.SourceIsAggregate != to.SourceIsAggregate)
            {
                to.SourceIsAggregate = obj.SourceIsAggregate;
            }

            if (obj.SourceIsOrdered != to.SourceIsOrdered)
            {
                to.SourceIsOrdered = obj.SourceIsOrdered;
            }

            if (obj.SourceQualifier != to.SourceQualifier)
            {
                to.SourceQualifier = obj.SourceQualifier;
            }

            if (obj.DestRole != to.DestRole)
            {
                to.DestRole = obj.DestRole;
            }

            if (obj.DestRoleType != to.DestRoleType)
            {
                to.DestRoleType = obj.DestRoleType;
            }

            if (obj.DestRoleNote != to.DestRoleNote)
            {
                to.DestRoleNote = obj.DestRoleNote;
            }

            if (obj.DestContainment != to.DestContainment)
            {
                to.DestContainment = obj.DestContainment;
            }

            if (obj.DestIsAggregate != to.DestIsAggregate)
            {
                to.DestIsAggregate = obj.DestIsAggregate;
            }

            if (obj.DestIsOrdered != to.DestIsOrdered)
            {
                to.DestIsOrdered = obj.DestIsOrdered;
            }

            if (obj.DestQualifier != to.DestQualifier)
            {
                to.DestQualifier = obj.DestQualifier;
            }

            // The ids are compared against the parameters, not obj, so a target that already
            // points at the mapped elements is left as is.
            if (to.StartElementId != startId)
            {
                to.StartElementId = startId;
            }

            if (to.EndElementId != endId)
            {
                to.EndElementId = endId;
            }

            if (obj.TopStartLabel != to.TopStartLabel)
            {
                to.TopStartLabel = obj.TopStartLabel;
            }

            if (obj.TopMidLabel != to.TopMidLabel)
            {
                to.TopMidLabel = obj.TopMidLabel;
            }

            if (obj.TopEndLabel != to.TopEndLabel)
            {
                to.TopEndLabel = obj.TopEndLabel;
            }

            if (obj.BottomStartLabel != to.BottomStartLabel)
            {
                to.BottomStartLabel = obj.BottomStartLabel;
            }

            if (obj.BottomMidLabel != to.BottomMidLabel)
            {
                to.BottomMidLabel = obj.BottomMidLabel;
            }

            if (obj.BottomEndLabel != to.BottomEndLabel)
            {
                to.BottomEndLabel = obj.BottomEndLabel;
            }

            if (obj.StartEdge != to.StartEdge)
            {
                to.StartEdge = obj.StartEdge;
            }

            if (obj.EndEdge != to.EndEdge)
            {
                to.EndEdge = obj.EndEdge;
            }

            if (obj.PtStartX != to.PtStartX)
            {
                to.PtStartX = obj.PtStartX;
            }

            if (obj.PtStartY != to.PtStartY)
            {
                to.PtStartY = obj.PtStartY;
            }

            if (obj.PtEndX != to.PtEndX)
            {
                to.PtEndX = obj.PtEndX;
            }

            if (obj.PtEndY != to.PtEndY)
            {
                to.PtEndY = obj.PtEndY;
            }

            if (obj.SeqNo != to.SeqNo)
            {
                to.SeqNo = obj.SeqNo;
            }

            if (obj.HeadStyle != to.HeadStyle)
            {
                to.HeadStyle = obj.HeadStyle;
            }

            if (obj.LineStyle != to.LineStyle)
            {
                to.LineStyle = obj.LineStyle;
            }

            if (obj.RouteStyle != to.RouteStyle)
            {
                to.RouteStyle = obj.RouteStyle;
            }

            if (obj.IsBold != to.IsBold)
            {
                to.IsBold = obj.IsBold;
            }

            if (obj.LineColor != to.LineColor)
            {
                to.LineColor = obj.LineColor;
            }

            if (obj.Stereotype != to.Stereotype)
            {
                to.Stereotype = obj.Stereotype;
            }

            if (obj.VirtualInheritance != to.VirtualInheritance)
            {
                to.VirtualInheritance = obj.VirtualInheritance;
            }

            if (obj.LinkAccess != to.LinkAccess)
            {
                to.LinkAccess = obj.LinkAccess;
            }

            if (obj.PDATA1 != to.PDATA1)
            {
                to.PDATA1 = obj.PDATA1;
            }

            if (obj.PDATA2 != to.PDATA2)
            {
                to.PDATA2 = obj.PDATA2;
            }

            if (obj.PDATA3 != to.PDATA3)
            {
                to.PDATA3 = obj.PDATA3;
            }

            if (obj.PDATA4 != to.PDATA4)
            {
                to.PDATA4 = obj.PDATA4;
            }

            if (obj.PDATA5 != to.PDATA5)
            {
                to.PDATA5 = obj.PDATA5;
            }

            if (obj.SourceConstraint != to.SourceConstraint)
            {
                to.SourceConstraint = obj.SourceConstraint;
            }

            if (obj.DestConstraint != to.DestConstraint)
            {
                to.DestConstraint = obj.DestConstraint;
            }

            if (obj.SourceIsNavigable != to.SourceIsNavigable)
            {
                to.SourceIsNavigable = obj.SourceIsNavigable;
            }

            if (obj.DestIsNavigable != to.DestIsNavigable)
            {
                to.DestIsNavigable = obj.DestIsNavigable;
            }

            if (obj.IsRoot != to.IsRoot)
            {
                to.IsRoot = obj.IsRoot;
            }

            if (obj.IsLeaf != to.IsLeaf)
            {
                to.IsLeaf = obj.IsLeaf;
            }

            if (obj.IsSpec != to.IsSpec)
            {
                to.IsSpec = obj.IsSpec;
            }

            if (obj.SourceChangeable != to.SourceChangeable)
            {
                to.SourceChangeable = obj.SourceChangeable;
            }

            if (obj.DestChangeable != to.DestChangeable)
            {
                to.DestChangeable = obj.DestChangeable;
            }

            if (obj.SourceTS != to.SourceTS)
            {
                to.SourceTS = obj.SourceTS;
            }

            if (obj.DestTS != to.DestTS)
            {
                to.DestTS = obj.DestTS;
            }

            if (obj.StateFlags != to.StateFlags)
            {
                to.StateFlags = obj.StateFlags;
            }

            if (obj.ActionFlags != to.ActionFlags)
            {
                to.ActionFlags = obj.ActionFlags;
            }

            if (obj.IsSignal != to.IsSignal)
            {
                to.IsSignal = obj.IsSignal;
            }

            if (obj.IsStimulus != to.IsStimulus)
            {
                to.IsStimulus = obj.IsStimulus;
            }

            if (obj.DispatchAction != to.DispatchAction)
            {
                to.DispatchAction = obj.DispatchAction;
            }

            if (obj.Target2 != to.Target2)
            {
                to.Target2 = obj.Target2;
            }

            if (obj.StyleEx != to.StyleEx)
            {
                to.StyleEx = obj.StyleEx;
            }

            if (obj.SourceStereotype != to.SourceStereotype)
            {
                to.SourceStereotype = obj.SourceStereotype;
            }

            if (obj.DestStereotype != to.DestStereotype)
            {
                to.DestStereotype = obj.DestStereotype;
            }

            if (obj.SourceStyle != to.SourceStyle)
            {
                to.SourceStyle = obj.SourceStyle;
            }

            if (obj.DestStyle != to.DestStyle)
            {
                to.DestStyle = obj.DestStyle;
            }

            if (obj.EventFlags != to.EventFlags)
            {
                to.EventFlags = obj.EventFlags;
            }
        }

        /// <summary>
        /// Returns the target id for a connector GUID, trying db.IDCache first and querying
        /// db.Connectors on a miss. FirstOrDefault yields 0 when no row matches, so 0 is treated as
        /// "not present". That result is returned as null and not cached, so a later call queries
        /// again and can find a connector created in the meantime.
        /// </summary>
        internal static int? CacheId(ISparx db, string guid)
        {
            var idCache = db.IDCache[EntityType.Connector, guid];
            if (idCache == null)
            {
                int id =
                (from o in db.Connectors
                 where o.GUID == guid
                 select o.Id).FirstOrDefault();

                if (id == 0)
                {
                    return null;
                }
                // Only ids that were found are cached, so each GUID costs at most one successful
                // query.
                db.IDCache[EntityType.Connector, guid] = id;
                return id;
            }
            return idCache;
        }

        /// <summary>
        /// Copies one connector into db and returns its target id, or null when it cannot be
        /// placed. A connector rejected by the filter is not copied, but any id it already has in
        /// db is still returned. Both end elements are copied before the connector, because their
        /// target ids become its StartElementId and EndElementId. Without them the connector is
        /// skipped.
        /// </summary>
        internal static int? Copy(this IConnector obj
            , ISparx db
            , Func<IProjectEntity, ISparx, bool> filter
            , ISparx sourceDb
            , bool master = false
            , bool recurse = true)
        {
            if (!filter(obj, db))
            {
                return CacheId(db, obj.GUID);
            }
            // A connector missing either end has nothing to attach to, so it returns null without
            // consulting or filling the cache.
            if (obj.StartElement == null || obj.EndElement == null)
            {
                return null;
            }
            //NOTE: No idea why there are orphaned connectors, but there are!
            var guidfrom = obj.StartElement.GUID;
            var guidto = obj.EndElement.GUID;
            // The existing target is looked up before the end elements are copied, so the diagram
            // id can be applied to it straight away at 456.
            IConnector to = (from r in db.Connectors
                             where r.GUID == obj.GUID
                             select r).FirstOrDefault();

            // These calls return null when the element is filtered out or not copied, which makes
            // the check at 462 skip this connector.
            int? fromid = obj.StartElement.Copy(db, filter, sourceDb, false, master);
            int? toid = obj.EndElement.Copy(db, filter, sourceDb, false, master);
            int? diagramId = null;
            bool diagramCopied = false;
            // Both a null DiagramID and 0 mean "no diagram"; Load and Get turn nulls into 0 in the
            // table. The diagram is looked up by its source id in sourceDb, and its target id
            // comes from the diagram's own Copy.
            if (obj.DiagramID.HasValue)
            {
                if (obj.DiagramID.Value != 0)
                {
                    var dobj = (from r in sourceDb.Diagrams
                                where r.Id == obj.DiagramID.Value
                                select r).FirstOrDefault();
                    if (dobj != null)
                    {
                        diagramId = dobj.Copy(db, filter, sourceDb, master);
                        diagramCopied = true;
                        // An existing target gets the diagram id here; a newly created one gets it
                        // at 469, after Get has built it.
                        if (to != null)
                        {
                            to.DiagramID = diagramId;
                        }
                    }
                }
            }

            if (fromid.HasValue && toid.HasValue)
            {
                if (to == null)
                {
                    // Get saves the new connector at once, so it has a database Id before the
                    // field copy and before child records reference it.
                    to = Get(db, obj.GUID, sourceDb.Repository);
                    if (diagramCopied)
                    {
                        to.DiagramID = diagramId;
                    }
                }
                // Writes the fields using the mapped target element ids, then copies the child
                // collections, which need the target connector to exist.
                Copy(obj, to, fromid.Value, toid.Value);
                obj.Tags.Copy(db, to, false);
                obj.Constraints.Copy(db, to, master);
                obj.RoleConstraints.Copy(db, to, master);
                obj.Xrefs(db, sourceDb, master);

                // With recurse false the diagram links are not copied; the collection Copy always
                // passes true.
                if (recurse)
                {
                    obj.Links.Copy(db, filter, to, sourceDb, master);
                }
                // Caching the id here lets a later filtered call return it through CacheId without
                // a query.
                db.IDCache[EntityType.Connector, obj.GUID] = to.Id;
                return to.Id;
            }
            //if one side or the other of the element is in a filtered package,
            //the connection is also filtered.
            return null;

        }

        /// <summary>
        /// Copies each connector in obj and, in master mode, deletes target connectors whose GUID
        /// is absent from obj. toDic indexes the target collection by GUID and keeps the first
        /// entry for each GUID, so duplicate GUIDs in to do not break ToDictionary.
        /// </summary>
        internal static void Copy(this ICollection<IConnector> obj
            , ISparx db
            , Func<IProjectEntity, ISparx, bool> filter
            , ISparx sourceDb
            , ICollection<IConnector> to
            , bool master = false)
        {
            var toDic = (from r in to
                         select r).ToLookup(p => p.GUID, r => r).Where(e => e.Count() > 0).Select(e => e.First()).
                            ToDictionary(p => p.GUID, p => p);
            //copy changes to existing items.
            foreach (var item in obj.ToArray())
            {
                // The loop walks a ToArray snapshot, so the enumeration is unaffected by changes
                // the copy makes to the collection.
                item.Copy(db, filter, sourceDb, master, true);
            }
            if (master)
            {
                // ToDictionary here throws if obj holds two connectors with the same GUID. The
                // removal goes through db.Connectors, so matching rows are deleted from the target
                // repository, not just dropped from to.
                var source = (from r in obj
                              select r.GUID).ToDictionary(r => r, p => p);
                db.Connectors.RemoveRange(
                    (from r in toDic
                     where !source.ContainsKey(r.Value.GUID)
                     select r.Value));
            }
        }

        /// <summary>
        /// Bulk-loads every source connector whose start and end element ids both appear in
        /// elementDic, a map from source element id to an IdMap whose To is the target id. A
        /// connector with an end missing from elementDic is dropped by the inner joins. Each
        /// remaining connector is matched to a target by GUID with a left join: misses become new
        /// entities added in bulk, and hits are updated in place. Any exception is logged and
        /// rethrown.
        /// </summary>
        internal static IdMap[] Load(ISparx db
            , ISparx sourceDb
            , Dictionary<int, IdMap> elementDic)
        {
            try
            {
                // The element count is only a capacity hint for the list of new connectors.
                var lookup = new List<IConnector>(elementDic.Count());
                using (var timer = new LoadTimer("Loading Connector"
                    , sourceDb.Repository
                    , db.Repository))
                {
                    // AsNoTracking keeps the source rows out of change tracking, since they are
                    // only read.
                    var items = (from r in sourceDb.Connectors.AsNoTracking()
                                 orderby r.GUID
                                 select r).ToArray();
                    foreach (var t1 in from s in items
                                       join se in elementDic on s.StartElementId equals se.Key
                                       join de in elementDic on s.EndElementId equals de.Key
                                       join t in (from r in db.Connectors
                                                  orderby r.GUID
                                                  select r).ToArray()
                                                  on s.GUID equals t.GUID
                                       into q
                                       from t in q.DefaultIfEmpty()
                                       select new { s, t, se, de })
                    {
                        // A null t means the left join found no target with this GUID, so a new
                        // entity is created and its GUID set before the field copy.
                        if (t1.t == null)
                        {
                            timer.New();
                            var n = db.CreateConnector();
                            n.GUID = t1.s.GUID;
                            lookup.Add(n);
                            Copy(t1.s, n, t1.se.Value.To, t1.de.Value.To);
                        }
                        else
                        {
                            timer.Sync();
                            Copy(t1.s, t1.t, t1.se.Value.To, t1.de.Value.To);
                        }
                    }
                    timer.Msg("Bulk Add");
                    // New connectors go in through BulkAdd; SaveChanges then persists the field
                    // changes made to existing target connectors in the loop.
                    db.Connectors.BulkAdd(lookup);
                    timer.Msg("Save");
                    db.SaveChanges();
                    // Connectors created here never have DiagramID set, so nulls are rewritten as
                    // 0, the "no diagram" value the per-connector Copy expects.
                    db.Database.ExecuteSqlCommand("update t_connector set DiagramID = 0 where DiagramID is null");
                    timer.Msg("Mapping");
                    var properties = items;
                    var keyed = from r in db.Connectors
                                orderby r.GUID
                                select r;
                    // Pairs each source connector's id with the target id sharing its GUID,
                    // ordered by source id. For example, source Id 7 with GUID G and target row Id
                    // 310 with GUID G gives IdMap(7, 310). The join runs over all loaded source
                    // rows, so connectors skipped by the element joins still appear if a target
                    // with their GUID already exists.
                    return (from s in properties
                            join t in keyed.Select(r => new { r.Id, r.GUID }).ToArray()
                                on s.GUID equals t.GUID
                            orderby s.Id
                            select new IdMap(s.Id, t.Id)).ToArray();
                }
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown, so the caller still sees the failure.
                Log.Error(e, "Element");
                throw;
            }

        }

        /// <summary>
        /// Returns the target connector with this GUID, creating it if absent. A new connector is
        /// saved together with a tag whose Property is StaticResource.SourceName and whose Value is
        /// source; Delete later relies on that tag. The immediate SaveChanges gives the connector
        /// its database Id.
        /// </summary>
        public static IConnector Get(ISparx db, string guid, string source)
        {
            var to = (from r in db.Connectors
                      where r.GUID == guid
                      select r).FirstOrDefault();
            if (to == null)
            {
                IConnectorTag tagSource = null;
                try
                {
                    to = db.CreateConnector();
                    to.GUID = guid;
                    db.Connectors.Add(to);
                    tagSource = db.CreateConnectorTag();
                    tagSource.Connector = to;
                    tagSource.Property = StaticResource.SourceName;
                    tagSource.Value = source;
                    // The tag GUID is a new Guid in its default hyphenated form wrapped in braces.
                    tagSource.GUID = "{" + Guid.NewGuid().ToString() + "}";
                    db.ConnectorTags.Add(tagSource);
                    db.SaveChanges();
                }
                catch (System.Data.Entity.Infrastructure.DbUpdateException)
                {
                    // The failed connector and its tag are detached so later saves do not retry
                    // them; a failure other than a concurrent insert of this GUID is rethrown.
                    db.Entry(to).State = System.Data.Entity.EntityState.Detached;
                    db.Entry(tagSource).State = System.Data.Entity.EntityState.Detached;
                    to = (from r in db.Connectors
                          where r.GUID == guid
                          select r).FirstOrDefault();
                    // If the reload still finds no connector, the original DbUpdateException
                    // propagates.
                    if (to == null)
                        throw;
                }
                // This also runs when the catch found an existing row. The SQL writes the table
                // directly and does not change the DiagramID property of the loaded entity.
                if (!to.DiagramID.HasValue)
                {
                    db.Database.ExecuteSqlCommand("update t_connector set DiagramID = 0 where Connector_ID = @id"
                        , db.Parameter("@id", to.Id));
                }
            }
            return to;
        }

        /// <summary>
        /// Removes a connector only if it carries a tag whose Property is
        /// StaticResource.SourceName, as Get attaches; other connectors are left in place. Its
        /// constraints, tags and diagram links are queued for removal in the same context as the
        /// connector itself.
        /// </summary>
        public static void Delete(this IConnector connector, ISparx db, string source)
        {
            if ((from r in connector.Tags where r.Property == StaticResource.SourceName select r).Count() > 0)
            {
                db.ConnectorConstraints.RemoveRange(connector.Constraints);
                db.ConnectorTags.RemoveRange(connector.Tags);
                db.DiagramLinks.RemoveRange(connector.Links);
                db.Connectors.Remove(connector);
            }
        }

        /// <summary>
        /// Iterates a ToArray snapshot, because removing connectors may change the collection being
        /// enumerated.
        /// </summary>
        public static void Delete(this IEnumerable<IConnector> con, ISparx db, string source)
        {
            foreach (var c in con.ToArray())
            {
                c.Delete(db, source);
            }
        }
    }
}
