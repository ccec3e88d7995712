/*
 * Copies Enterprise Architect style packages from a source repository into a target repository,
 * matching rows by GUID because Ids differ between the two databases. Single packages go through
 * the recursive Copy, which pulls in the element sharing the package's GUID, the parent chain and,
 * on request, the whole subtree, using db.IDCache to remember source GUIDs already mapped in the
 * run. Load does the same for all packages at once: it creates or refreshes rows first, saves, and
 * only then rebuilds parent links from a source-to-target IdMap. LoadAll chains that package map
 * into the element, connector, diagram, xref and document loaders and finishes with a bind pass.
 * Delete removes a package subtree only when its element is tagged with the given source name.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using EA.Gen.Model;
using EA.Gen.Hub.Data.Properties;

namespace EA.Gen.Hub.Data
{
    internal static class Package_Data
    {
        /// <summary>
        /// Assigns a property only when its value differs. GUID, Id and ParentId are not touched,
        /// so callers set identity and hierarchy themselves.
        /// </summary>
        internal static void Copy(this IPackage obj, IPackage to)
        {
            if (obj.Name != to.Name)
                to.Name = obj.Name;

            if(obj.CreatedDate != to.CreatedDate)
                to.CreatedDate = obj.CreatedDate;

            if(obj.ModifiedDate != to.ModifiedDate)
                to.ModifiedDate = obj.ModifiedDate;

            if (obj.Notes != to.Notes)
                to.Notes = obj.Notes;

            if (obj.XMLPath != to.XMLPath)
                to.XMLPath = obj.XMLPath;

            if (obj.IsControlled != to.IsControlled)
                to.IsControlled = obj.IsControlled;

            if (obj.LastLoadDate != to.LastLoadDate)
                to.LastLoadDate = obj.LastLoadDate;

            if (obj.LastSaveDate != to.LastSaveDate)
                to.LastSaveDate = obj.LastSaveDate;

            if (obj.Version != to.Version)
                to.Version = obj.Version;

            if (obj.Protected != to.Protected)
                to.Protected = obj.Protected;

            if (obj.PkgOwner != to.PkgOwner)
                to.PkgOwner = obj.PkgOwner;

            if (obj.UMLVersion != to.UMLVersion)
                to.UMLVersion = obj.UMLVersion;

            if (obj.UseDTD != to.UseDTD)
                to.UseDTD = obj.UseDTD;

            if (obj.LogXML != to.LogXML)
                to.LogXML = obj.LogXML;

            if (obj.CodePath != to.CodePath)
                to.CodePath = obj.CodePath;

            if (obj.Namespace != to.Namespace)
                to.Namespace = obj.Namespace;

            if (obj.TPos != to.TPos)
                to.TPos = obj.TPos;

            if (obj.PackageFlags != to.PackageFlags)
                to.PackageFlags = obj.PackageFlags;

            if (obj.BatchSave != to.BatchSave)
                to.BatchSave = obj.BatchSave;

            if (obj.BatchLoad != to.BatchLoad)
                to.BatchLoad = obj.BatchLoad;
        }

        /// <summary>
        /// Returns the target Id of the package, or the value found in the cache when the package
        /// is skipped. Passing needed as true forces the copy even when the filter rejects the
        /// package; the parent recursion relies on this so an in-scope package always gets its
        /// ancestors.
        /// </summary>
        internal static int? Copy(this IPackage obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter
            , ISparx sourceDb = null, bool deep = false, bool master = false, bool needed = false)
        {
            int? id = db.IDCache[EntityType.Package, obj.GUID];
            // Returns early when the package is already mapped in this run and no deep copy is
            // asked for, or when it is out of scope and not required as an ancestor; needed
            // overrides the filter so a parent chain is never broken by filtering.
            if ((id.HasValue && !deep) || (!needed && !filter(obj, db))) 
                return id;

            Serilog.Log.Information("Copying Package {0} {1} {2} {3}", obj.GUID, obj.Name, sourceDb.Repository, db.Repository);

            // Matching is by GUID, so an existing target row is reused rather than duplicated.
            IPackage to = db.Packages.Where(r => r.GUID == obj.GUID).FirstOrDefault();
            if (to == null)
            {
                to = db.CreatePackage();
                to.GUID = obj.GUID;
                db.Packages.Add(to);
                Copy(obj, to);
                // Saving right after Add gives the new row its database Id, which the cache entry
                // and the children's ParentId depend on.
                db.SaveChanges();
            }

            // The mapping is recorded before the parent recursion, so a package reached again in
            // the same run hits the early return instead of recursing without end.
            db.IDCache[EntityType.Package, obj.GUID] = to.Id;

            // When the source has no element with the package's GUID and the package isn't needed,
            // the method returns the cache value found on entry (null on a first visit). The row
            // and cache entry made above still remain.
            int? i = PackageElement(to, db, sourceDb, filter);
            if (!i.HasValue)
            {
                if (!needed)
                    return id;
            }

            // Copies the fields again because the earlier Copy only ran for newly created rows;
            // existing rows are refreshed here.
            Copy(obj, to);
            // A ParentId of 0 marks a root in the source. The parent is copied with deep false and
            // needed true, so only the chain up to the root is brought across.
            if (obj.ParentId != 0 && obj.Parent != null)
                to.ParentId = obj.Parent.Copy(db, filter, sourceDb, false, master, true);
            else
                to.ParentId = null;
            db.SaveChanges();

            if (!to.ParentId.HasValue)
            {
                // A missing parent is then stored as 0 with raw SQL, matching the root convention
                // used for Parent_ID.
                db.Database.ExecuteSqlCommand("UPDATE t_package SET Parent_ID = 0 WHERE Package_ID = @id", db.Parameter("@id", to.Id));
            }

            if(deep)
            {
                // A deep copy walks the subtree in this order: elements, then child packages with
                // the same deep and master flags, then diagrams and diagram types.
                obj.Elements.Copy(db, filter, sourceDb, to, master, false);
                obj.Children.Copy(db, filter, sourceDb, to, deep, master);

                obj.Diagrams.Copy(db, filter, sourceDb, false);
                obj.DiagramTypes.Copy(db, filter, sourceDb);
            }

            if(master)
            {
                // In master mode the target is pruned. For example, if the target package holds
                // elements A, B and C and the source package holds A and C, then B is deleted.
                // ToDictionary throws if two source elements share one GUID.
                List<IElement> mElemets = db.Elements.Where(r => r.PackageId == to.Id).ToList();
                Dictionary<string, IElement> nElem = sourceDb.Elements
                    .Where(r => r.PackageId == obj.Id).ToDictionary(p => p.GUID);
                Element_Data.Delete(mElemets.Where(r => !nElem.ContainsKey(r.GUID)), db, sourceDb.Repository);
            }

            return to.Id;
        }

        /// <summary>
        /// Returns the target Id of the element that shares the package's GUID. It takes the Id
        /// from the cache when present, copies the source element otherwise, and returns null when
        /// the source has none.
        /// </summary>
        public static int? PackageElement(this IPackage package, ISparx db, ISparx sourceDb, Func<IProjectEntity, ISparx, bool> filter)
        {
            int? id = db.IDCache[EntityType.Element, package.GUID];
            if (id.HasValue)
                return id;

            IElement element = sourceDb.Elements.Where(r => r.GUID == package.GUID).FirstOrDefault();
            if(element != null)
                return Element_Data.Copy(element, db, filter, sourceDb);

            return null;
        }

        /// <summary>
        /// In master mode with a parent, target children of parent whose GUID is absent from obj
        /// are deleted. parent must be the target package, because its Id is compared with target
        /// ParentId values.
        /// </summary>
        internal static void Copy(this ICollection<IPackage> obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb = null, IPackage parent = null, bool deep = true, bool master = false)
        {
            // ToArray takes a snapshot, so the loop does not depend on the collection staying
            // unchanged while packages are copied.
            foreach (var p in obj.ToArray())
                p.Copy(db, filter, sourceDb, deep, master);

            if (master && parent != null)
            {
                var sTree = db.Packages.Where(r => r.ParentId == parent.Id)
                    .ToDictionary(p => p.GUID);

                var pTree = obj.Select(r => r.GUID).ToDictionary(p => p);

                Delete(sTree.Where(r => !pTree.ContainsKey(r.Key)).Select(r => r.Value), db, sourceDb.Repository);
            }

        }

        /// <summary>
        /// Creates or refreshes every in-scope source package in db and returns IdMap pairs of
        /// source Id to target Id. Parent links are set only after all rows exist.
        /// </summary>
        internal static IdMap[] Load(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, bool master)
        {
            try
            {
                using (LoadTimer timer = new LoadTimer("Loading Package", sourceDb.Repository, db.Repository))
                {
                    // The inner join keeps only source packages that have an element with the same
                    // GUID; packages without one are neither loaded nor mapped here.
                    var loadPkgs = sourceDb.Packages
                    .AsNoTracking()
                    .Join(sourceDb.Elements
                    .AsNoTracking(),
                        p => p.GUID,
                        e => e.GUID,
                        (p, e) => new { p, e });

                    var tbd = loadPkgs.OrderBy(h => h.p.GUID)
                        .Select(h => new { h.p, h.e }).ToArray();
                    List<IPackage> newPackages = new List<IPackage>(tbd.Length);

                    // Left join on GUID against the target packages: a null t means the package is
                    // new, otherwise the existing row is refreshed.
                    foreach (var grp in from s in tbd
                                        join t in db.Packages.OrderBy(r => r.GUID) on s.p.GUID equals t.GUID into j
                                        from t in j.DefaultIfEmpty()
                                        select new { s, t })
                    {

                        if (filter(grp.s.p, db))
                        {
                            if (grp.t == null)
                            {
                                timer.New();
                                IPackage u = db.CreatePackage();
                                u.GUID = grp.s.p.GUID;
                                Copy(grp.s.p, u);
                                Serilog.Log.Verbose("Load new Package {0} {1}", grp.s.p.GUID, grp.s.p.Name);

                                // ParentId is cleared for every in-scope package and rebuilt after
                                // saving, because new parents have no target Id until then.
                                u.ParentId = null;
                                newPackages.Add(u);

                                Copy(grp.s.p, u);
                            }
                            else
                            {
                                timer.Sync();
                                Serilog.Log.Verbose("Load Sync Package {0} {1}", grp.s.p.GUID, grp.s.p.Name);
                                Copy(grp.s.p, grp.t);
                                grp.t.ParentId = null;
                            }
                        }
                    }

                    timer.Msg("Bulk Add");
                    db.Packages.BulkAdd(newPackages);

                    timer.Msg("Save");

                    db.SaveChanges();

                    timer.Msg("Mapping");

                    var srcMapping = tbd;

                    var dbMapping = db.Packages.OrderBy(r => r.GUID).Select(r => new { r.Id, r.GUID })
                        .ToArray();

                    // For example, source package 12 whose GUID matches target row 40 yields
                    // IdMap(12, 40). Any source package that already has a target row is mapped,
                    // whether or not it passed the filter.
                    IdMap[] idMap = srcMapping.Join(dbMapping, s => s.p.GUID, t => t.GUID, (s, t) => new { s, t })
                        .OrderBy(a => a.s.p.Id).ToArray().Select(a => new IdMap(a.s.p.Id, a.t.Id)).ToArray();

                    // A source package whose ParentId is a mapped source Id gets the mapped target
                    // Id, so a child with ParentId 12 gets ParentId 40. Roots (ParentId 0) and
                    // packages with unmapped parents match nothing and stay null.
                    foreach (var grp in from s in tbd
                                        join t in idMap on s.p.ParentId equals t.From
                                        join u in db.Packages.OrderBy(r => r.GUID) on s.p.GUID equals u.GUID
                                        select new { s, t, u })
                    {
                        Serilog.Log.Verbose("Updating parent for {0} {1} from {2} to {3}", grp.u.Name, grp.u.GUID, grp.t.From, grp.t.To);
                        grp.u.ParentId = grp.t.To;
                    }

                    db.SaveChanges();

                    timer.Msg("Linking Missing Parents");
                    {
                        // Packages still without a parent, roots included, go through the
                        // single-package Copy with needed set to true. That call creates missing
                        // ancestors, sets ParentId, and writes 0 for roots.
                        IPackage[] missing = db.Packages.Where(r => r.ParentId == null || r.ParentId == 0)
                            .ToArray();
                        for (int i = 0; i < missing.Length; i++)
                        {
                            IPackage t = missing[i];
                            IPackage[] sPckgs = sourceDb.Packages.Where(r => r.GUID == t.GUID).ToArray();
                            for (int j = 0; j < sPckgs.Length; j++)
                            {
                                IPackage p = sPckgs[j];
                                p.Copy(db, filter, sourceDb, false, false, true);
                            }
                        }

                        db.SaveChanges();

                        return idMap;
                    }

                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so the caller's load still fails.
                Log.Error(ex, "Package");
                throw;
            }
        }

        /// <summary>
        /// Runs each stage in dependency order: packages first, then elements using the package
        /// map, connectors using the element map, and diagrams using all three; xrefs and documents
        /// follow, and Bind runs last. Each stage receives fresh clones of both contexts.
        /// </summary>
        internal static void LoadAll(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, bool master = true)
        {
            // db the target database
            // filter checks whether the object is in scope or is a problem object
            // sourceDb is the database of the upstream model (EAs model)

            IdMap[] pMap = Load(db.Clone(true), filter, sourceDb.Clone(true), master);
            // Keyed by source Id; ToDictionary throws if one source Id appears twice.
            Dictionary<int, IdMap> pmd = pMap.ToDictionary(p => p.From);

            // id maps of source and target elements
            IdMap[] eMap = Element_Data.Load(db.Clone(true), filter, sourceDb.Clone(true), pMap, master);
            Dictionary<int, IdMap> emd = eMap.ToDictionary(p => p.From);
            Element_Data.LoadAll(db.Clone(true), filter, sourceDb.Clone(true), pMap, eMap);

            // id maps of source and target connectors
            IdMap[] cMap = Connector_Data.Load(db.Clone(true), sourceDb.Clone(true), emd);
            Dictionary<int, IdMap> cmd = cMap.ToDictionary(p => p.From);

            // id maps of source and target diagrams
            IdMap[] dMap = Diagram_Data.LoadAll(db.Clone(true), filter, sourceDb.Clone(true), pMap, emd, cMap);


            Xref_Data.Load(db.Clone(true), sourceDb.Clone(true), eMap.Length);
            Document_Data.Load(db.Clone(true), sourceDb.Clone(true));

            // Now update the target source id refs with the target ids

            Element_Data.Bind(db.Clone(true), sourceDb.Clone(true), emd, dMap, pmd, cmd);

            // A final pass sets any remaining null Parent_ID to 0, so all roots follow the same
            // convention.
            db.Database.ExecuteSqlCommand(@"UPDATE t_package SET Parent_ID = 0 WHERE Parent_ID IS NULL;");
        }

        /// <summary>
        /// Deletes the package only when its element counterpart carries a SourceName property
        /// equal to source, so packages loaded from elsewhere are kept. tree accumulates the
        /// package and its descendants across the recursion.
        /// </summary>
        public static void Delete(this IPackage package, ISparx db, string source, Dictionary<int, IPackage> tree = null)
        {
            if(db.Elements.Join(db.ObjectProperties, el => el.Id
                            , pr => pr.ElementId, (el, pr) => new { el, pr }).Where(r => r.el.GUID == package.GUID
                            && r.pr.Property == StaticResource.SourceName && r.pr.Value == source).Select(r=>r.el).FirstOrDefault() != null)
            {
                // full deletion confirmed source returned
                Dictionary<int, IPackage> branch;
                // A package already in tree is skipped, which stops a cycle in parent links from
                // recursing forever.
                if (tree != null)
                {
                    branch = tree;
                    // circular dependancy?
                    if (tree.ContainsKey(package.Id))
                        return;
                    branch.Add(package.Id, package);
                }
                else
                {
                    branch = new Dictionary<int, IPackage>();
                    branch.Add(package.Id, package);
                }

                Serilog.Log.Verbose("Deleteing package {0} {1}", package.GUID, package.Name);

                // Each collection is snapshotted with ToArray before deleting from it.
                foreach (IElement element in package.Elements.ToArray())
                    Element_Data.Delete(element, db, source, branch);

                foreach (IPackage p in package.Children.ToArray())
                    Package_Data.Delete(p, db, source, branch);

                foreach (IDiagram d in package.Diagrams.ToArray())
                    d.Delete(db);

                // Only the outermost call, where tree is null, removes package rows, doing so for
                // the whole branch at once; nested calls just add to the dictionary, while
                // diagrams are deleted in every call.
                if (tree == null)
                {
                    db.Packages.RemoveRange(branch.Select(r => r.Value));
                }
            }
        }

        /// <summary>
        /// Each package starts its own tree, so branches of separate packages are removed
        /// independently.
        /// </summary>
        public static void Delete(this IEnumerable<IPackage> droplist, ISparx db, string source)
        {
            foreach (IPackage imp in droplist.ToArray())
                imp.Delete(db, source);
        }
    }
}
