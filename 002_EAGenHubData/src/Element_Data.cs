/*
 * Copies model elements, matched by GUID, from a source repository context into a target context,
 * and deletes target elements that the same source tagged. The per-element path (`Copy` with a
 * filter) finds or creates the target row through `Get` and copies the scalar fields. It then
 * rewrites fields that hold source ids (`PDATA1`, `PDATA2`, `PDATA4`, `PackageId`, `ParentID`,
 * `Classifier`) by first copying the referenced source entity and using its target id, and starts
 * a background task for the element's dependent records. The bulk path runs `Load` to upsert all
 * elements and return source-to-target id maps, `LoadAll` to load dependent tables, and `Bind` to
 * rewrite id fields from those maps once every map exists. Elements created here carry an object
 * property named by `StaticResource.SourceName` whose value is the source repository, and `Delete`
 * acts only on elements with that tag.
 */
using EA.Gen.Hub.Data.Properties;
using EA.Gen.Model;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Text;

namespace EA.Gen.Hub.Data
{
    internal static class Element_Data
    {
        /// <summary>
        /// Copies the listed fields from obj onto to, assigning a field only when the two values
        /// differ. `Id`, `PackageId` and `ParentID` are not touched, so callers set those
        /// themselves. The `PDATA` and `Classifier` values are copied raw, still holding source
        /// ids, until a caller remaps them.
        /// </summary>
        internal static void Copy(this IElement obj, IElement to)
        {
            if (obj.ObjectType != to.ObjectType)
                to.ObjectType = obj.ObjectType;
            if (obj.DiagramId != to.DiagramId)
                to.DiagramId = obj.DiagramId;
            if (obj.Name != to.Name)
                to.Name = obj.Name;
            if (obj.Alias != to.Alias)
                to.Alias = obj.Alias;
            if (obj.Author != to.Author)
                to.Author = obj.Author;
            if (obj.Version != to.Version)
                to.Version = obj.Version;
            if (obj.Note != to.Note)
                to.Note = obj.Note;
            if (obj.Stereotype != to.Stereotype)
                to.Stereotype = obj.Stereotype;
            if (obj.NType != to.NType)
                to.NType = obj.NType;
            if (obj.Complexity != to.Complexity)
                to.Complexity = obj.Complexity;
            if (obj.Effort != to.Effort)
                to.Effort = obj.Effort;
            if (obj.Style != to.Style)
                to.Style = obj.Style;
            if (obj.Backcolor != to.Backcolor)
                to.Backcolor = obj.Backcolor;
            if (obj.BorderStyle != to.BorderStyle)
                to.BorderStyle = obj.BorderStyle;
            if (obj.BorderWidth != to.BorderWidth)
                to.BorderWidth = obj.BorderWidth;
            if (obj.Fontcolor != to.Fontcolor)
                to.Fontcolor = obj.Fontcolor;
            if (obj.Bordercolor != to.Bordercolor)
                to.Bordercolor = obj.Bordercolor;
            if (obj.CreatedDate != to.CreatedDate)
                to.CreatedDate = obj.CreatedDate;
            if (obj.ModifiedDate != to.ModifiedDate)
                to.ModifiedDate = obj.ModifiedDate;
            if (obj.Status != to.Status)
                to.Status = obj.Status;
            if (obj.Abstract != to.Abstract)
                to.Abstract = obj.Abstract;
            if (obj.Tagged != to.Tagged)
                to.Tagged = obj.Tagged;
            if (obj.PDATA1 != to.PDATA1)
                to.PDATA1 = obj.PDATA1;
            if (obj.PDATA2 != to.PDATA2)
                to.PDATA2 = obj.PDATA2;
            if (obj.PDATA3 != to.PDATA3)
                to.PDATA3 = obj.PDATA3;
            if (obj.PDATA4 != to.PDATA4)
                to.PDATA4 = obj.PDATA4;
            if (obj.PDATA5 != to.PDATA5)
                to.PDATA5 = obj.PDATA5;
            if (obj.Concurrency != to.Concurrency)
                to.Concurrency = obj.Concurrency;
            if (obj.Visibility != to.Visibility)
                to.Visibility = obj.Visibility;
            if (obj.Persistence != to.Persistence)
                to.Persistence = obj.Persistence;
            if (obj.Cardinality != to.Cardinality)
                to.Cardinality = obj.Cardinality;
            if (obj.GenType != to.GenType)
                to.GenType = obj.GenType;
            if (obj.GenFile != to.GenFile)
                to.GenFile = obj.GenFile;
            if (obj.Header1 != to.Header1)
                to.Header1 = obj.Header1;
            if (obj.Header2 != to.Header2)
                to.Header2 = obj.Header2;
            if (obj.Phase != to.Phase)
                to.Phase = obj.Phase;
            if (obj.Scope != to.Scope)
                to.Scope = obj.Scope;
            if (obj.GenOption != to.GenOption)
                to.GenOption = obj.GenOption;
            if (obj.GenLinks != to.GenLinks)
                to.GenLinks = obj.GenLinks;
            if (obj.Classifier != to.Classifier)
                to.Classifier = obj.Classifier;

            // When called from `Copy`, the target was found by this same GUID, so this assignment
            // only matters for other callers.
            if (obj.GUID != to.GUID)
                to.GUID = obj.GUID;
            if (obj.RunState != to.RunState)
                to.RunState = obj.RunState;
            if (obj.Classifier_guid != to.Classifier_guid)
                to.Classifier_guid = obj.Classifier_guid;
            if (obj.TPos != to.TPos)
                to.TPos = obj.TPos;
            if (obj.IsRoot != to.IsRoot)
                to.IsRoot = obj.IsRoot;
            if (obj.IsLeaf != to.IsLeaf)
                to.IsLeaf = obj.IsLeaf;
            if (obj.IsSpec != to.IsSpec)
                to.IsSpec = obj.IsSpec;
            if (obj.IsActive != to.IsActive)
                to.IsActive = obj.IsActive;
            if (obj.StateFlags != to.StateFlags)
                to.StateFlags = obj.StateFlags;
            if (obj.PackageFlags != to.PackageFlags)
                to.PackageFlags = obj.PackageFlags;
            if (obj.Multiplicity != to.Multiplicity)
                to.Multiplicity = obj.Multiplicity;
            if (obj.StyleEx != to.StyleEx)
                to.StyleEx = obj.StyleEx;
            if (obj.EventFlags != to.EventFlags)
                to.EventFlags = obj.EventFlags;
            if (obj.ActionFlags != to.ActionFlags)
                to.ActionFlags = obj.ActionFlags;
        }

        /// <summary>
        /// Returns the target element with the given GUID, creating and saving it at once when
        /// absent so that it gets an `Id` before anything refers to it.
        /// </summary>
        internal static IElement Get(ISparx db, string guid, string source)
        {
            var obj = db.Elements.Where(r => r.GUID == guid).FirstOrDefault();
            if (obj == null)
            {
                try
                {
                    obj = db.CreateElement();
                    obj.GUID = guid;
                    db.Elements.Add(obj);
                    db.SaveChanges();
                }
                catch (DbUpdateException)
                {
                    db.Entry(obj).State = System.Data.Entity.EntityState.Detached;
                    obj = db.Elements.Where(r => r.GUID == guid).FirstOrDefault();
                    if (obj == null)
                        throw;
                }

                // Any element that was not found on the first lookup gets a source tag property,
                // even one found only after a failed insert. `Delete` and the master pass of
                // `Load` match elements by this tag.
                var source_obj = db.CreateObjectProperty();
                source_obj.ElementId = obj.Id;
                source_obj.Property = StaticResource.SourceName;
                source_obj.Value = source;
                // Property GUIDs are stored in braced form, for example
                // "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}".
                source_obj.GUID = "{" + Guid.NewGuid().ToString() + "}";
                db.ObjectProperties.Add(source_obj);
                obj.Properties.Add(source_obj);
                db.SaveChanges();
            }

            // Both found and newly created elements are cached, so a later `CacheId` for this GUID
            // skips the database.
            db.IDCache[EntityType.Element, guid] = obj.Id;

            return obj;
        }

        /// <summary>
        /// Returns the target id for a GUID, trying the shared id cache first and then the
        /// database. A database hit is written back to the cache.
        /// </summary>
        internal static int? CacheId(ISparx db, string guid)
        {
            var id = db.IDCache[EntityType.Element, guid];
            if (id == null)
            {
                var dbId = db.Elements.Where(o => o.GUID == guid).Select(o => o.Id).FirstOrDefault();
                // `FirstOrDefault` on an int projection yields 0 when no row matches, so 0 is read
                // as "no such element" and returned as null.
                if (dbId == 0)
                    return null;
                db.IDCache[EntityType.Element, guid] = dbId;
                return dbId;
            }
            return id;
        }

        /// <summary>
        /// Copies one element into db and returns its target id. When the filter rejects the
        /// element nothing is copied, and the result is the id of an element with the same GUID
        /// that is already in the target, or null. `deep` also copies children, `master` lets the
        /// copy delete target items missing from the source, and `link` starts the background copy
        /// of dependent records.
        /// </summary>
        internal static int? Copy(this IElement obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb = null, bool deep = false, bool master = false, bool link = true)
        {
            if (!filter(obj, db))
                return CacheId(db, obj.GUID);

            Serilog.Log.Verbose("Copying Element {0} {1} {2}", obj.GUID, obj.Name, obj.Status);

            // The source repository name is stored as the value of the new element's source tag.
            var con = Get(db, obj.GUID, sourceDb.Repository);

            // Scalar copy first; the remapping below then overwrites the raw source ids it wrote.
            obj.Copy(con);

            if (sourceDb != null)
            {
                // For "Boundary" elements the `PDATA` fields stay as copied.
                if (obj.ObjectType != "Boundary")
                {
                    con.PDATA1 = PDATA1(obj.PDATA1, db, sourceDb, filter, master);
                    con.PDATA2 = PDATA2(obj.PDATA2, db, sourceDb, filter, master);
                    con.PDATA4 = PDATA4(obj.PDATA4, db, sourceDb, filter, master, obj.ObjectType);
                }
                // Each helper copies the referenced source package or element first, so these
                // calls recurse through `Copy` until every referenced entity exists in the target.
                con.PackageId = PackageId(obj.PackageId, db, sourceDb, filter);
                con.ParentID = ParentId(obj.ParentID, db, sourceDb, filter);
                con.Classifier = Classifier(obj.Classifier, db, sourceDb, filter);
            }

            // For a package element, `PDATA1` is set to the target package's id, replacing any
            // value produced by the `PDATA1` remapping above.
            if (obj.ObjectType == "Package")
            {
                var package = obj.ElementPackage(db, sourceDb, filter, master);
                if (package != null)
                    con.PDATA1 = package.Id.ToString();
            }

            // The task is not awaited, so this method returns before attributes, connectors and
            // other dependent records are copied. The task works on clones of both contexts
            // instead of the contexts the caller keeps using, and its errors are only logged.
            if (link)
                System.Threading.Tasks.Task.Run(() => ChildObjects(db.Clone(true), filter, sourceDb.Clone(true), obj.Id, con.Id, master));

            // Children are copied with con as their parent, and each child is itself copied
            // deeply.
            if (deep)
                obj.Children.Copy(con, db, filter, sourceDb, deep, master);


            return con.Id;
        }

        /// <summary>
        /// Copies every dependent collection of one element, reading the element again by id in
        /// each context and finishing with a single `SaveChanges` on db. Both contexts are disposed
        /// when the method ends.
        /// </summary>
        internal static void ChildObjects(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, int fromId, int toId, bool master)
        {
            using (db)
            {
                // `First` throws when the id is missing. Because this lookup sits outside the try
                // block, that exception is not logged here.
                var from = sourceDb.Elements.Where(r => r.Id == fromId).First();

                using (sourceDb)
                {
                    var to = db.Elements.Where(r => r.Id == toId).First();
                    try
                    {
                        from.Attributes.Copy(db, sourceDb, to, master);
                        from.StartConnectors.Copy(db, filter, sourceDb, to.StartConnectors, master);
                        from.EndConnectors.Copy(db, filter, sourceDb, to.EndConnectors, master);
                        from.Constraint.Copy(db, to, master);
                        from.Efforts.Copy(db, to, master);
                        from.Files.Copy(db, to, master);
                        from.Metrics.Copy(db, to, master);
                        from.Problems.Copy(db, to, master);
                        from.Resource.Copy(db, to, master);
                        from.Risks.Copy(db, to, master);
                        from.Tests.Copy(db, to, master);
                        from.Trxs.Copy(db, to, master);
                        from.Operations.Copy(db, sourceDb, to, master);
                        from.Properties.Copy(db, to, master);
                        from.Requirements.Copy(db, to, master);
                        from.DiagramObjects.Copy(db, filter, to, sourceDb, master);
                        Locks(from, db, sourceDb, master);
                        from.Xrefs(db, sourceDb, master);
                        Docs(from, db, sourceDb, master);
                        db.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "Element objects error {0} {1}", from.GUID, from.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a set of child elements under parent. Each item is copied with link set, so each
        /// one also starts its own background copy of dependent records.
        /// </summary>
        internal static void Copy(this ICollection<IElement> obj, IElement parent, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, bool deep = true, bool master = false)
        {
            // The loop runs over an array snapshot of the collection.
            foreach (var item in obj.ToArray())
                item.Copy(db, filter, sourceDb, deep, master, true);

            // In master mode, target children of parent whose GUID is absent from the source set
            // are passed to `Delete`, which removes only those carrying this source's tag.
            if (master)
            {
                // Grouping by GUID and taking the first of each group keeps one element per GUID,
                // so duplicate GUIDs under a parent do not make `ToDictionary` throw.
                var dbDic = db.Elements.Where(r => r.ParentID == parent.Id).ToLookup(p => p.GUID).Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => p.GUID);
                var sourceList = obj.Select(r => r.GUID).ToDictionary(p => p);
                dbDic.Where(r => !sourceList.ContainsKey(r.Key)).Select(r => r.Value).Delete(db, sourceDb.Repository);
            }
        }

        /// <summary>
        /// Same as the parent-based overload, but it compares against target elements in the given
        /// package.
        /// </summary>
        internal static void Copy(this ICollection<IElement> obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, IPackage package, bool deep = true, bool master = false)
        {
            foreach (var item in obj.ToArray())
                item.Copy(db, filter, sourceDb, deep, master, true);

            if (master)
            {
                // Unlike the parent-based overload, `ToDictionary` here throws if two target
                // elements in the package share a GUID.
                var dbDic = db.Elements.Where(r => r.PackageId == package.Id).ToDictionary(p => p.GUID);
                var sourceList = obj.Select(r => r.GUID).ToDictionary(p => p);
                dbDic.Where(r => !sourceList.ContainsKey(r.Key)).Select(r => r.Value).Delete(db, sourceDb.Repository);
            }
        }

        /// <summary>
        /// Returns the target package whose GUID equals the element's GUID. When there is none and
        /// the source has such a package, the package is copied (not deep), saved, and the lookup
        /// is repeated by calling this method again.
        /// </summary>
        public static IPackage ElementPackage(this IElement element, ISparx db, ISparx sourceDb, Func<IProjectEntity, ISparx, bool> filter, bool master)
        {
            var package = db.Packages.Where(r => r.GUID == element.GUID).FirstOrDefault();

            if (package == null)
            {
                var source = sourceDb.Packages.Where(r => r.GUID == element.GUID).FirstOrDefault();
                if (source != null)
                {
                    source.Copy(db, filter, sourceDb, false, false, true);
                    db.SaveChanges();
                    return element.ElementPackage(db, sourceDb, filter, master);
                }
            }
            return package;
        }

        /// <summary>
        /// NOTE Check the PDATAs for ids in string form
        /// Might not work all the time
        /// </summary>
        private static string PDATA1(string PDATA1, ISparx db, ISparx sourceDb, Func<IProjectEntity, ISparx, bool> filter, bool master)
        {
            // Treats a numeric `PDATA1` as a source diagram id. The diagram is copied and the
            // result is its target id as text, so "42" becomes "57" when source diagram 42 ends up
            // as target diagram 57. Non-numeric values, unknown ids and rejected copies leave the
            // string unchanged.
            if (sourceDb == null || PDATA1 == null || PDATA1 == "")
                return PDATA1;

            int pdid;
            if (int.TryParse(PDATA1, out pdid))
            {
                var diagram = sourceDb.Diagrams.Where(r => r.Id == pdid).FirstOrDefault();
                if (diagram != null)
                {
                    var id = diagram.Copy(db, filter, sourceDb, master, false);
                    if (id.HasValue)
                        return id.Value.ToString();
                }
            }
            return PDATA1;
        }

        /// <summary>
        /// Map-based form used by `Bind`. A numeric `PDATA1` is looked up in the package map for
        /// package elements and in the diagram map for all others; with a package map entry from 12
        /// to 88, "12" becomes "88".
        /// </summary>
        private static string PDATA1(IElement element, Dictionary<int, IdMap> diagrmaDic, Dictionary<int, IdMap> packageDic)
        {
            if (element.PDATA1 == null || element.PDATA1 == "")
                return element.PDATA1;

            int pdid;
            if (int.TryParse(element.PDATA1, out pdid))
            {
                if (element.ObjectType == "Package")
                {
                    IdMap id;
                    if (packageDic.TryGetValue(pdid, out id))
                        return id.To.ToString();
                }
                else
                {
                    IdMap id;
                    if (diagrmaDic.TryGetValue(pdid, out id))
                        return id.To.ToString();
                }
            }
            return element.PDATA1;
        }

        /// <summary>
        /// NOTE Check the PDATAs for ids in string form
        /// Might not work all the time
        /// </summary>
        private static string PDATA2(string PDATA2, ISparx db, ISparx sourceDb, Func<IProjectEntity, ISparx, bool> filter, bool master)
        {
            // Treats a numeric `PDATA2` as a source element id and returns that element's target
            // id as text.
            if (sourceDb == null || PDATA2 == null || PDATA2 == "")
                return PDATA2;

            int pdid;
            if (int.TryParse(PDATA2, out pdid))
            {
                var element = sourceDb.Elements.Where(r => r.Id == pdid).FirstOrDefault();
                if (element != null)
                {
                    // The element is copied shallowly and without dependent records. Its target id
                    // is then read again by GUID instead of taken from the return value, so an
                    // element that the filter rejects but that already exists in the target still
                    // maps.
                    element.Copy(db, filter, sourceDb, false, master, false);
                    pdid = db.Elements.Where(r => r.GUID == element.GUID).Select(r => r.Id).FirstOrDefault();
                    // A result of 0 means no target row exists, and the original text is kept.
                    if (pdid != 0)
                        return pdid.ToString();
                }
            }
            return PDATA2;
        }

        /// <summary>
        /// Map-based form: a numeric `PDATA2` found in the element map becomes the mapped target
        /// id; anything else is returned unchanged.
        /// </summary>
        private static string PDATA2(string PDATA2, Dictionary<int, IdMap> elementDic)
        {
            if (PDATA2 == null || PDATA2 == "")
                return PDATA2;

            int pdid;
            IdMap id;
            if (int.TryParse(PDATA2, out pdid) && elementDic.TryGetValue(pdid, out id))
                return id.To.ToString();
            return PDATA2;
        }

        /// <summary>
        /// NOTE Check the PDATAs for ids in string form
        /// Might not work all the time
        /// </summary>
        private static string PDATA4(string PDATA4, ISparx db, ISparx SourceDb, Func<IProjectEntity, ISparx, bool> filter, bool master, string ObjectType)
        {
            // Rewrites each numeric "key=value" entry of a `PDATA4` that starts with "idref1=".
            // Values are connector ids for "Note" elements and element ids for every other type.
            if (SourceDb == null || PDATA4 == null || PDATA4 == "")
                return PDATA4;

            if (!PDATA4.StartsWith("idref1="))    //Dont Do The Magic !
                return PDATA4;

            var sb = new StringBuilder();

            // Example: "idref1=12;idref2=30;" splits into "idref1=12", "idref2=30" and "". If 12
            // maps to 70 and 30 maps to 31, the result is "idref1=70;idref2=31;". The trailing
            // empty piece has p equal to 0 and adds nothing.
            var stringArray = PDATA4.Split(';');
            foreach (var id in stringArray)
            {
                var idarray = id.Split('=');
                var p = 0;
                if (idarray.Length == 2 && int.TryParse(idarray[1], out p))
                {
                    if (ObjectType == "Note")
                    {
                        var connector = SourceDb.Connectors.Where(r => r.Id == p).FirstOrDefault();
                        if (connector != null)
                        {
                            var ret = connector.Copy(db, filter, SourceDb, master, false);
                            if (ret.HasValue)
                            {
                                // When the connector is not in the source or its copy returns
                                // null, p keeps the source id, so that entry is written back
                                // unchanged.
                                p = ret.Value;
                            }
                        }
                    }
                    else
                    {
                        var element = SourceDb.Elements.Where(r => r.Id == p).FirstOrDefault();
                        if (element != null)
                        {
                            // Referenced elements are copied shallowly and without dependent
                            // records. A null return leaves the source id in place.
                            var ret = element.Copy(db, filter, SourceDb, false, master, false);
                            if (ret.HasValue)
                            {
                                p = ret.Value;
                            }
                        }
                    }
                }
                // Entries with a nonzero value are rebuilt with a trailing ';'. Pieces that are
                // not numeric, have no single '=', or have the value 0 are appended exactly as
                // they were, without adding a ';'.
                if (p != 0)
                {
                    sb.AppendFormat("{0}={1};", idarray[0], p.ToString());
                }
                else
                {
                    sb.AppendFormat("{0}", id);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Map-based form of the `PDATA4` rewrite used by `Bind`, with the same entry format. Ids
        /// that are not in the chosen map keep their source value.
        /// </summary>
        private static string PDATA4(string PDATA4, string ObjectType, Dictionary<int, IdMap> elementDic, Dictionary<int, IdMap> connectorDic)
        {
            if (PDATA4 == null || PDATA4 == "")
                return PDATA4;

            if (!PDATA4.StartsWith("idref1="))    //Dont Do The Magic !
                return PDATA4;

            var sb = new StringBuilder();

            var stringArray = PDATA4.Split(';');
            foreach (var id in stringArray)
            {
                var idarray = id.Split('=');
                var p = 0;
                if (idarray.Length == 2 && int.TryParse(idarray[1], out p))
                {
                    IdMap mapped;
                    if (ObjectType == "Note")
                    {
                        if (connectorDic.TryGetValue(p, out mapped))
                            p = mapped.To;
                    }
                    else
                    {
                        if (elementDic.TryGetValue(p, out mapped))
                            p = mapped.To;
                    }
                }
                if (p != 0)
                {
                    sb.AppendFormat("{0}={1};", idarray[0], p.ToString());
                }
                else
                {
                    sb.AppendFormat("{0}", id);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Null and 0 pass through unchanged. Otherwise the source package is copied (not deep) and
        /// its target id is returned; the result is null when the source has no package with that
        /// id.
        /// </summary>
        private static int? PackageId(int? packageid, ISparx db, ISparx sourceDb, Func<IProjectEntity, ISparx, bool> filter)
        {
            if (packageid == null || packageid == 0)
                return packageid;

            var package = sourceDb.Packages.Where(r => r.Id == packageid).FirstOrDefault();
            if (package != null)
            {
                return package.Copy(db, filter, sourceDb, false, false, true);
            }

            return null;
        }

        /// <summary>
        /// Null and 0 pass through. Otherwise the source parent is copied without children or
        /// dependent records, and the result is null when the parent is not in the source.
        /// </summary>
        private static int? ParentId(int? parentid, ISparx db, ISparx sourceDb, Func<IProjectEntity, ISparx, bool> filter)
        {
            if (parentid == null || parentid == 0)
                return parentid;

            var parent = sourceDb.Elements.Where(r => r.Id == parentid).FirstOrDefault();
            if (parent != null)
            {
                return parent.Copy(db, filter, sourceDb, false, false, false);
            }
            return null;
        }
        /// <summary>
        /// Map-based form: the result is the mapped target id, or null when the source parent id is
        /// not in the map.
        /// </summary>
        private static int? ParentId(int? parentid, Dictionary<int, IdMap> elementDic)
        {
            if (parentid == null || parentid == 0)
                return parentid;

            IdMap id;
            if (elementDic.TryGetValue(parentid.Value, out id))
                return id.To;
            return null;
        }

        /// <summary>
        /// Unlike `ParentId`, a classifier missing from the source keeps its original value. A
        /// classifier that is found is copied with its dependent records.
        /// </summary>
        private static int? Classifier(int? classifier, ISparx db, ISparx sourceDb, Func<IProjectEntity, ISparx, bool> filter)
        {
            if (classifier == null || classifier == 0)
                return classifier;

            var element = sourceDb.Elements.Where(r => r.Id == classifier.Value).FirstOrDefault();
            if (element != null)
            {
                return element.Copy(db, filter, sourceDb, false, false, true);
            }
            return classifier;
        }


        /// <summary>
        /// Map-based form: unmapped classifier ids are returned unchanged.
        /// </summary>
        private static int? Classifier(int? classifier, Dictionary<int, IdMap> elementDic)
        {
            if (classifier == null || classifier == 0)
                return classifier;

            IdMap id;
            if (elementDic.TryGetValue(classifier.Value, out id))
                return id.To;
            return classifier;
        }

        /// <summary>
        /// Copies the locks whose `Id` equals the element's GUID, together with the users and
        /// groups those locks refer to. In master mode the target's locks for the element are
        /// removed only when the source has none; when the source has locks, extra target locks
        /// stay.
        /// </summary>
        internal static void Locks(IElement element, ISparx db, ISparx sourceDb, bool master)
        {
            var deleteMaster = true;
            foreach (var l in sourceDb.Locks.Where(r => r.Id == element.GUID))
            {
                deleteMaster = false;

                l.Copy(db);

                if (l.UserID != null)
                {
                    // The join selects users for every lock on this element, not only for l, so
                    // with several locks the same users are copied once per lock.
                    foreach (var user in sourceDb.Users.Join(sourceDb.Locks, r => r.Id, x => x.UserID, (r, x) => new { r, x }).Where(h => h.x.Id == element.GUID).Select(h => h.r))
                        user.Copy(db, false);
                }

                if (l.GroupID != null)
                {
                    foreach (var group in sourceDb.Groups.Join(sourceDb.Locks, r => r.Id, x => x.GroupID, (r, x) => new { r, x }).Where(h => h.x.Id == element.GUID).Select(h => h.r))
                        group.Copy(db, false);
                }
            }

            if (master && deleteMaster)
                db.Locks.RemoveRange(db.Locks.Where(r => r.Id == element.GUID));
        }

        /// <summary>
        /// Copies the documents attached to the element's GUID. In master mode it then removes
        /// target documents for that GUID whose `Id` is not among the source documents.
        /// </summary>
        internal static void Docs(IElement element, ISparx db, ISparx sourceDb, bool master)
        {
            // `ToDictionary` keyed by `Id` throws if two source documents share an id.
            var sourceList = sourceDb.Documents.Where(r => r.ElementID == element.GUID).ToDictionary(p => p.Id);
            foreach (var item in sourceList)
                item.Value.Copy(db);

            if (master)
            {
                var dbList = db.Documents.Where(r => r.ElementID == element.GUID).ToList();
                db.Documents.RemoveRange(dbList.Where(r => !sourceList.ContainsKey(r.Id)));
            }
        }

        /// <summary>
        /// Bulk upsert of all source elements into db. New elements are added in one bulk insert
        /// and tagged with the source name. `ParentID` is cleared on every copied element so that
        /// `Bind` can set it from the returned map after all elements exist. Errors are logged and
        /// rethrown.
        /// </summary>
        public static IdMap[] Load(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, IdMap[] packageMap, bool master)
        {
            try
            {
                //Using of Element Parentid, Classifier and Packageid need to be mapped (to, from) for a pair of database
                using (var timer = new LoadTimer("Loading Elements", sourceDb.Repository, db.Repository))
                {
                    // Source elements are read without tracking and keyed by GUID; a duplicate
                    // GUID in the source makes `ToDictionary` throw.
                    var Elements = sourceDb.Elements.AsNoTracking().OrderBy(r => r.GUID).ToDictionary(p => p.GUID);   //To update or add
                    var newElements = new List<IElement>(Elements.Count());
                    var newProperties = new List<IObjectProperty>(newElements.Capacity);

                    // In master mode, target elements tagged with this source whose GUID no longer
                    // exists in the source are deleted first.
                    if (master)
                    {
                        timer.Msg("Delete");
                        foreach (var deleteElement in db.ObjectProperties.Join(db.Elements, p => p.ElementId, e => e.Id, (p, e) => new { p, e }).Where(p => p.p.Property == StaticResource.SourceName && p.p.Value == sourceDb.Repository))
                        {
                            if (!Elements.ContainsKey(deleteElement.e.GUID))
                                deleteElement.e.Delete(db, sourceDb.Repository);
                        }
                    }

                    timer.Msg("Start");

                    // Left joins each source element to the target element with the same GUID
                    // (null means new) and to the package map entry whose `From` equals its
                    // `PackageId`.
                    var maps = from s in Elements
                               join j in db.Elements.OrderBy(r => r.GUID).ToArray() on s.Key equals j.GUID into q
                               from t in q.DefaultIfEmpty()
                               join j2 in packageMap on s.Value.PackageId equals j2.From into q2
                               from p in q2.DefaultIfEmpty()
                               select new { s, t, p };

                    foreach (var map in maps) //Sync
                    {
                        if (filter(map.s.Value, db))
                        {
                            int? packageId = map.p.To;

                            // When the matched entry's `From` does not equal the element's
                            // `PackageId`, no map entry applied, so the element's source package
                            // is copied individually and its target id is used.
                            if (map.p.From != map.s.Value.PackageId)
                            {
                                foreach (var package in sourceDb.Elements.Join(sourceDb.Packages, e => e.PackageId, p => p.Id, (e, p) => new { e, p }).Where(h => h.e.GUID == map.s.Key).Select(h => h.p))
                                    packageId = package.Copy(db, filter, sourceDb, false, master, true);
                            }

                            if (map.t == null)//NEW
                            {
                                timer.New();
                                Serilog.Log.Verbose("Load new Element {0} {1}", map.s.Value.GUID, map.s.Value.Name);
                                var obj = db.CreateElement();
                                obj.GUID = map.s.Value.GUID;  //map table does not update GUID
                                obj.PackageId = packageId;
                                map.s.Value.Copy(obj);
                                // Cleared here because the source `ParentID` is a source id;
                                // `Bind` sets the target value from the element map.
                                obj.ParentID = null;

                                newElements.Add(obj);
                            }
                            else //Update
                            {
                                timer.Sync();
                                Serilog.Log.Verbose("Load sync Element {0} {1}", map.s.Value.GUID, map.s.Value.Name);
                                map.t.PackageId = packageId;
                                map.s.Value.Copy(map.t);
                                map.t.ParentID = null;
                            }
                        }
                    }

                    timer.Msg("Bulk Add");
                    db.Elements.BulkAdd(newElements);

                    timer.Msg("Save");
                    db.SaveChanges();

                    timer.Msg("Source");
                    // Finds the target ids of the newly inserted elements by joining all target
                    // ids and GUIDs against the new elements, and builds one source tag property
                    // for each.
                    var sourceMap = db.Elements.AsNoTracking().OrderBy(r => r.GUID).Select(r => new { r.Id, r.GUID }).ToArray().Join(newElements, t => t.GUID, p => p.GUID, (t, p) => t.Id).ToArray();    //Map table to save
                    foreach (var map in sourceMap)
                    {
                        timer.New();
                        var property = db.CreateObjectProperty();
                        property.ElementId = map;
                        property.Property = StaticResource.SourceName;
                        property.Value = sourceDb.Repository;
                        property.GUID = "{" + Guid.NewGuid().ToString() + "}";

                        newProperties.Add(property);
                    }

                    db.ObjectProperties.BulkAdd(newProperties);
                    db.SaveChanges();

                    timer.Msg("Mapping");
                    // Returns one `IdMap` from source id to target id for every source element
                    // that has a same-GUID row in the target, ordered by source id. Elements the
                    // filter skipped but that already exist in the target are included.
                    return Elements.Join(db.Elements.OrderBy(r => r.GUID).Select(r => new { r.Id, r.GUID }).ToArray(), s => s.Key, t => t.GUID, (s, t) => new { s, t }).OrderBy(r => r.s.Value.Id).Select(r => new IdMap(r.s.Value.Id, r.t.Id)).ToArray();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Element");
                throw;
            }
        }

        /// <summary>
        /// Loads each dependent table of elements through its own loader, passing the element map
        /// so that owner ids can be translated. The attribute, property and lock loaders get fresh
        /// clones of both contexts; the lock loader gets only the map's length.
        /// </summary>
        public static void LoadAll(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, IdMap[] packageMap, IdMap[] elementMap)
        {
            Attribute_Data.LoadAll(db.Clone(true), sourceDb.Clone(true), elementMap);
            ObjectConstraint_Data.Load(db, sourceDb, elementMap);
            ObjectEffort_Data.Load(db, sourceDb, elementMap);
            ObjectFile_Data.Load(db, sourceDb, elementMap);
            ObjectMetric_Data.Load(db, sourceDb, elementMap);
            ObjectProblem_Data.Load(db, sourceDb, elementMap);
            ObjectResource_Data.Load(db, sourceDb, elementMap);
            ObjectRisk_Data.Load(db, sourceDb, elementMap);
            ObjectTest_Data.Load(db, sourceDb, elementMap);
            ObjectTrx_Data.Load(db, sourceDb, elementMap);

            Operation_Data.LoadAll(db, sourceDb, elementMap);
            ObjectProperty_Data.Load(db.Clone(true), sourceDb.Clone(true), elementMap);
            ObjectRequire_Data.Load(db, sourceDb, elementMap);

            Lock_Data.Load(db.Clone(true), sourceDb.Clone(true), elementMap.Length);
        }

        /// <summary>
        /// Second pass after all id maps exist. For every target element with a same-GUID source
        /// element, it rewrites the id-bearing fields from source ids to target ids using the maps,
        /// then saves once after the timer is disposed.
        /// </summary>
        public static void Bind(ISparx db, ISparx sourceDb, Dictionary<int, IdMap> elementDic, IdMap[] diagramMap, Dictionary<int, IdMap> packageDic, Dictionary<int, IdMap> connectorDic)
        {
            using (var timer = new LoadTimer("Loading Bind Elements", sourceDb.Repository, db.Repository))
            {
                //Using of Element Parentid, Classifier and Packageid need to be mapped (to, from) for a pair of database
                var diagramDic = diagramMap.ToDictionary(p => p.From);
                var elementIdDic = elementDic.Select(r => r.Value).ToDictionary(p => p.To);

                var dbElements = db.Elements.OrderBy(r => r.GUID).ToArray();
                var sourceDic = sourceDb.Elements.AsNoTracking().OrderBy(r => r.GUID);

                // `ParentID` is taken from the source row, because `Load` cleared it on the
                // target. `PDATA` fields and `Classifier` are rewritten from the raw source values
                // that `Load` copied into the target.
                foreach (var map in dbElements.Join(sourceDic.Select(t => new { t.Id, t.GUID, t.ParentID }).ToArray(), t => t.GUID, s => s.GUID, (t, s) => new { t, s })) //Sync
                {
                    timer.Sync();
                    map.t.PDATA1 = PDATA1(map.t, diagramDic, packageDic);
                    map.t.PDATA2 = PDATA2(map.t.PDATA2, elementDic);
                    map.t.PDATA4 = PDATA4(map.t.PDATA4, map.t.ObjectType, elementDic, connectorDic);
                    map.t.ParentID = ParentId(map.s.ParentID, elementDic);
                    map.t.Classifier = Classifier(map.t.Classifier, elementDic);
                }
            }
            db.SaveChanges();
        }

        #region Deletes

        /// <summary>
        /// Removes an element and everything that depends on it, but only when it carries a source
        /// tag whose value equals source; any other element is left untouched. Removals are only
        /// marked on db, and the caller must call `SaveChanges`.
        /// </summary>
        public static void Delete(this IElement element, ISparx db, string source, Dictionary<int, IPackage> tree = null)
        {
            if (element.Properties.Where(r => r.Property == StaticResource.SourceName && r.Value == source).Select(r => r.Id).Count() > 0)
            {
                Serilog.Log.Verbose("Deleteing element {0} {1}", element.GUID, element.Name);

                // A package element also has package rows with the same GUID, and those are
                // deleted through the package path with the same tree.
                if (element.ObjectType == "Package")
                {
                    foreach (var package in db.Packages.Where(r => r.GUID == element.GUID).ToList())
                        package.Delete(db, source, tree);
                }

                element.Attributes.Delete(db);
                element.StartConnectors.Delete(db, source);
                element.EndConnectors.Delete(db, source);

                db.ObjectConstraints.RemoveRange(element.Constraint);
                db.ObjectEfforts.RemoveRange(element.Efforts);
                db.ObjectFiles.RemoveRange(element.Files);
                db.ObjectMetrics.RemoveRange(element.Metrics);
                db.ObjectProblems.RemoveRange(element.Problems);
                db.ObjectResource.RemoveRange(element.Resource);
                db.ObjectRisks.RemoveRange(element.Risks);
                db.ObjectTests.RemoveRange(element.Tests);
                db.ObjectTrxs.RemoveRange(element.Trxs);
                element.Operations.Delete(db);
                db.ObjectProperties.RemoveRange(element.Properties);

                db.DiagramObjects.RemoveRange(element.DiagramObjects);
                // Removes diagrams owned by this element, meaning those whose `ParentID` is the
                // element's id and differs from their `PackageId`.
                db.Diagrams.RemoveRange(db.Diagrams.Where(r => r.ParentID != r.PackageId && r.ParentID == element.Id));

                db.Locks.RemoveRange(db.Locks.Where(l => l.Id == element.GUID));
                // Cross-references are removed when the element's GUID is on either end.
                db.Xrefs.RemoveRange(db.Xrefs.Where(x => x.Client == element.GUID || x.Supplier == element.GUID));
                db.Documents.RemoveRange(db.Documents.Where(x => x.ElementID == element.GUID));

                // Children are deleted recursively only when no package tree is given.
                if (tree == null)
                    element.Children.Delete(db, source);

                db.Elements.Remove(element);
            }
        }

        /// <summary>
        /// Deletes each element in turn over an array snapshot, so removals during the loop do not
        /// disturb the enumeration.
        /// </summary>
        public static void Delete(this IEnumerable<IElement> dropList, ISparx db, string source)
        {
            foreach (var element in dropList.ToArray())
                element.Delete(db, source);
        }

        #endregion
    }
}
