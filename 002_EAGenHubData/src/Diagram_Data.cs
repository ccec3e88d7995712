/*
 * Copies diagrams from a source ISparx repository into a target one, either one diagram at a time
 * by GUID or in bulk. The single-diagram path finds or creates the target row through Get. It
 * copies the scalar fields, then carries over the parent element, the owning package, the
 * contained objects and links, and the cross references. The bulk path Load matches every source
 * diagram to the package map and to existing target rows by GUID. It creates or updates those
 * rows, saves them, and returns source-to-target Id pairs, which LoadAll passes on to the diagram
 * link and object loaders.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
  internal static class Diagram_Data
  {
    /// <summary>
    /// Copies the scalar fields, assigning only where the values differ. GUID, Id, PackageId and
    /// ParentID are not touched here, because every caller sets them itself.
    /// </summary>
    internal static void Copy(this IDiagram obj, IDiagram to)
    {
      if (obj.DiagramTypeCode != to.DiagramTypeCode)
        to.DiagramTypeCode = obj.DiagramTypeCode;
      if (obj.Name != to.Name)
        to.Name = obj.Name;
      if (obj.Version != to.Version)
        to.Version = obj.Version;
      if (obj.Author != to.Author)
        to.Author = obj.Author;
      if (obj.ShowDetails != to.ShowDetails)
        to.ShowDetails = obj.ShowDetails;
      if (obj.Notes != to.Notes)
        to.Notes = obj.Notes;
      if (obj.Stereotype != to.Stereotype)
        to.Stereotype = obj.Stereotype;
      if (obj.AttPub != to.AttPub)
        to.AttPub = obj.AttPub;
      if (obj.AttPri != to.AttPri)
        to.AttPri = obj.AttPri;
      if (obj.AttPro != to.AttPro)
        to.AttPro = obj.AttPro;
      if (obj.Orientation != to.Orientation)
        to.Orientation = obj.Orientation;
      if (obj.cx != to.cx)
        to.cx = obj.cx;
      if (obj.cy != to.cy)
        to.cy = obj.cy;
      if (obj.Scale != to.Scale)
        to.Scale = obj.Scale;
      if (obj.CreatedDate != to.CreatedDate)
        to.CreatedDate = obj.CreatedDate;
      if (obj.ModifiedDate != to.ModifiedDate)
        to.ModifiedDate = obj.ModifiedDate;
      if (obj.HTMLPath != to.HTMLPath)
        to.HTMLPath = obj.HTMLPath;
      if (obj.ShowForeign != to.ShowForeign)
        to.ShowForeign = obj.ShowForeign;
      if (obj.ShowBorder != to.ShowBorder)
        to.ShowBorder = obj.ShowBorder;
      if (obj.ShowPackageContents != to.ShowPackageContents)
        to.ShowPackageContents = obj.ShowPackageContents;
      if (obj.PDATA != to.PDATA)
        to.PDATA = obj.PDATA;
      if (obj.Locked != to.Locked)
        to.Locked = obj.Locked;
      if (obj.TPos != to.TPos)
        to.TPos = obj.TPos;
      if (obj.Swimlanes != to.Swimlanes)
        to.Swimlanes = obj.Swimlanes;
      if (obj.StyleEx != to.StyleEx)
        to.StyleEx = obj.StyleEx;
    }

    /// <summary>
    /// Checks IDCache first and falls back to a query. When the query finds nothing, FirstOrDefault
    /// yields 0, which becomes null and is not cached, so the next call for that GUID queries
    /// again.
    /// </summary>
    internal static int? CacheId(ISparx db, string guid)
    {
      int? key = db.IDCache[EntityType.Diagram, guid];
      if (key == null)
      {
        int Id = db.Diagrams.Where(o => o.GUID == guid).Select(o => o.Id).FirstOrDefault();
        if (Id == 0)
          return null;

        db.IDCache[EntityType.Diagram, guid] = Id;
        return Id;
      }
      return key;
    }
    /// <summary>
    /// When filter rejects the diagram, nothing is written and only the existing target Id (or
    /// null) is returned. Otherwise the diagram and its dependents are copied, and the target
    /// diagram's Id is returned.
    /// </summary>
    internal static int? Copy(this IDiagram obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb,
      bool master = false, bool recurse = true)
    {
      if (!filter(obj, db))
        return CacheId(db, obj.GUID);

      Serilog.Log.Verbose("Copying Diagram {0} {1}", obj.GUID, obj.Name);
      IDiagram diagram = Get(db, obj.GUID);
      Copy(obj, diagram);
      int? parent;
      // A ParentID of null or 0 means there is no parent element. If the parent element exists in
      // sourceDb, it is copied first and its target Id is used. Otherwise the source ParentID is
      // kept unchanged.
      if (obj.ParentID != null && obj.ParentID != 0)
      {
        IElement element = sourceDb.Elements.Where(r => r.Id == obj.ParentID).FirstOrDefault();
        if (element != null)
          parent = element.Copy(db, filter, sourceDb, false, master, false);
        else
          parent = obj.ParentID;
      }
      else
        parent = obj.ParentID;
      if (obj.Package != null)
        diagram.PackageId = obj.Package.Copy(db, filter, sourceDb, false, master, true);
      diagram.ParentID = parent;
      // With recurse false, contained objects and links are skipped, but cross references are
      // still copied below.
      if (recurse)
      {
        obj.Elements.Copy(db, filter, diagram, sourceDb, master);
        obj.Links.Copy(db, filter, diagram, sourceDb, master);
      }
      obj.Xrefs(db, sourceDb, master);
      return diagram.Id;
    }

    internal static void Copy(this ICollection<IDiagram> obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx SourceDb, bool master = false)
    {
      // Iterates over an array snapshot, so the loop does not depend on the collection staying
      // unchanged while items are copied.
      foreach (IDiagram item in obj.ToArray())
        item.Copy(db, filter, SourceDb, master);
    }

    /// <summary>
    /// The inner join with packageMap drops any source diagram whose PackageId has no map entry.
    /// The GroupJoin with DefaultIfEmpty acts as a left join to target diagrams by GUID, so a null
    /// t marks a diagram that is new to the target.
    /// </summary>
    public static IdMap[] Load(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, IdMap[] packageMap, Dictionary<int, IdMap> elementDic)
    {
      try
      {
        using (LoadTimer timer = new LoadTimer("Loading Diagram", sourceDb.Repository, db.Repository))
        {
          IDiagram[] sources = sourceDb.Diagrams.AsNoTracking().OrderBy(r => r.GUID).ToArray();
          List<IDiagram> list = new List<IDiagram>(sources.Length);
          foreach (var item in sources.Join(packageMap, s => s.PackageId, p => p.From, (s, p) => new { s, p })
            .GroupJoin(db.Diagrams.OrderBy(r => r.GUID), a => a.s.GUID, j => j.GUID, (a, q) => new { a, q })
            .SelectMany(a => a.q.DefaultIfEmpty(), (a, t) => new { a.a.s, t, a.a.p }))
          {
            if (filter(item.s, db))
            {
              if (item.t == null)
              {
                timer.New();
                Serilog.Log.Verbose("Loading new Diagram {0} {1}", item.s.GUID, item.s.Name);
                IDiagram diagram = db.CreateDiagram();
                diagram.GUID = item.s.GUID;
                diagram.PackageId = item.p.To;
                // The parent is translated through elementDic. On a miss, a new diagram keeps
                // ParentID unset and an existing one keeps its current value.
                if (item.s.ParentID != null && item.s.ParentID != 0)
                  if (elementDic.TryGetValue(item.s.ParentID.Value, out IdMap prn))
                    diagram.ParentID = prn.To;
                list.Add(diagram);
                item.s.Copy(diagram);
              }
              else
              {
                timer.Sync();
                Serilog.Log.Verbose("Loading sync Diagram {0} {1}", item.s.GUID, item.s.Name);
                item.t.PackageId = item.p.To;
                if (item.s.ParentID != null && item.s.ParentID != 0)
                  if (elementDic.TryGetValue(item.s.ParentID.Value, out IdMap prn))
                    item.t.ParentID = prn.To;
                item.s.Copy(item.t);
              }
            }
          }
          timer.Msg("Bulk Add");
          // New diagrams are inserted in one bulk call. Updates to the matched target rows, which
          // were loaded with tracking, are written by SaveChanges.
          db.Diagrams.BulkAdd(list);
          timer.Msg("Save");
          db.SaveChanges();
          // New diagrams left without a mapped parent are saved with a null ParentID. This
          // statement turns them into 0, the same "no parent" value the single-copy path checks
          // for.
          db.Database.ExecuteSqlCommand("UPDATE t_diagram SET ParentID = 0 WHERE ParentID IS NULL;");
          timer.Msg("Mapping");
          // The map covers every source diagram that has a target with the same GUID, including
          // ones the filter skipped. Example: source Id 12 with GUID X and target Id 40 with GUID
          // X give IdMap(12, 40). Results are ordered by source Id.
          IDiagram[] all = sources;
          var me = db.Diagrams.OrderBy(r => r.GUID);
          return all.Join(me.Select(r => new { r.Id, r.GUID }).ToArray(), s => s.GUID, t => t.GUID, (s, t) => new { s, t })
            .OrderBy(a => a.s.Id)
            .Select(a => new IdMap(a.s.Id, a.t.Id))
            .ToArray();
        }
      }
      catch (Exception e)
      {
        Log.Error(e, "Element");
        throw;
      }
    }

    /// <summary>
    /// Diagrams must load first, because both the link and object loaders need the diagram Id map.
    /// </summary>
    public static IdMap[] LoadAll(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, IdMap[] packageMap,
      Dictionary<int, IdMap> elementDic, IdMap[] connectorMap)
    {
      var diagmaps = Load(db, filter, sourceDb, packageMap, elementDic);
      DiagramLink_Data.Load(db, filter, sourceDb, diagmaps, connectorMap);
      DiagramObject_Data.Load(db, filter, sourceDb, diagmaps, elementDic);
      return diagmaps;
    }

    /// <summary>
    /// A new diagram is saved immediately so it receives its database Id before being cached. If
    /// the save fails, the unsaved entity is detached and the GUID is looked up again. The
    /// exception is rethrown only when that lookup also finds nothing.
    /// </summary>
    public static IDiagram Get(ISparx db, string guid)
    {
      IDiagram diagram = db.Diagrams.Where(r => r.GUID == guid).FirstOrDefault();
      // Create diagram if none found
      if (diagram == null)
      {
        try
        {
          diagram = db.CreateDiagram();
          diagram.GUID = guid;
          db.Diagrams.Add(diagram);
          db.SaveChanges();
        }
        catch (System.Data.Entity.Infrastructure.DbUpdateException)
        {
          // An item by this GUID has been created - but not saved yet
          db.Entry(diagram).State = System.Data.Entity.EntityState.Detached;
          diagram = db.Diagrams.Where(r => r.GUID == guid).FirstOrDefault();
          if (diagram == null)
            throw;
        }
      }
      db.IDCache[EntityType.Diagram, guid] = diagram.Id;
      return diagram;
    }

    /// <summary>
    /// Copies every source lock whose Id equals the diagram GUID, along with the users and groups
    /// tied to those locks. In master mode, when the source has no lock, the target's locks for
    /// that GUID are removed.
    /// </summary>
    private static void Locks(IDiagram diagram, ISparx db, ISparx sourceDb, bool master)
    {
      bool hasNoLock = true;
      foreach (Lock objlock in sourceDb.Locks.Where(r => r.Id == diagram.GUID))
      {
        hasNoLock = false;
        objlock.Copy(db);
        if (objlock.UserID != null)
          foreach (User user in sourceDb.Users.Join(sourceDb.Locks, r => r.Id, x => x.UserID, (r, x) => new { r, x }).Where(h => h.x.Id == diagram.GUID).Select(h => h.r))
            user.Copy(db, true);
        if (objlock.GroupID != null)
          foreach (Group item in sourceDb.Groups.Join(sourceDb.Locks, r => r.Id, x => x.GroupID, (r, x) => new { r, x }).Where(h => h.x.Id == diagram.GUID).Select(h => h.r))
            item.Copy(db, true);
      }
      if (master)
      {
        if (hasNoLock)
          db.Locks.RemoveRange(db.Locks.Where(r => r.Id == diagram.GUID));
      }
    }

    /// <summary>
    /// Links and objects are marked for removal before the diagram itself. Nothing is saved here,
    /// so the caller's SaveChanges applies the deletions.
    /// </summary>
    internal static void Delete(this IDiagram diagram, ISparx db)
    {
      Serilog.Log.Verbose("Deleteing diagram {0} {1}", diagram.GUID, diagram.Name);
      db.DiagramLinks.RemoveRange(diagram.Links);
      db.DiagramObjects.RemoveRange(diagram.Elements);
      db.Diagrams.Remove(diagram);
    }

    internal static void Delete(this IEnumerable<IDiagram> diagrams, ISparx db)
    {
      foreach (var diagram in diagrams)
        diagram.Delete(db);
    }
  }
}
