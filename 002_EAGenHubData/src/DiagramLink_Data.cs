/*
 * Copies diagram-link rows between Sparx-model databases at three scales: one link's display
 * properties, all links of a diagram or connector, and a bulk load of every link. The two
 * collection Copy methods look up target links by the GUID of the linked connector or diagram,
 * create missing ones after copying that connector or diagram, and then delete surplus target
 * rows. Load instead matches source links to target links through diagram and connector id maps,
 * inserting new links in bulk and saving once.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace EA.Gen.Hub.Data {
  using EA.Gen.Model;

  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal static class DiagramLink_Data {
    /// <summary>
    /// Only the four display fields are copied, and each is assigned only when it differs, so equal
    /// values on the target are never written.
    /// </summary>
    internal static void Copy(this IDiagramLink obj, IDiagramLink to) {
      if( obj.Geometry != to.Geometry )
        to.Geometry = obj.Geometry;
      if( obj.Style != to.Style )
        to.Style = obj.Style;
      if( obj.Hidden != to.Hidden )
        to.Hidden = obj.Hidden;
      if( obj.Path != to.Path )
        to.Path = obj.Path;
    }

    /// <summary>
    /// Syncs the target diagram's links with the source collection, matching them by the GUID of
    /// each link's connector.
    /// </summary>
    internal static void Copy(this ICollection<IDiagramLink> obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, IDiagram diagram, ISparx sourceDb, bool master = false) {
      // Snapshot of target links already on this diagram; links added later in the loop are not in
      // it, so the removals below never touch them.
      var rows = 
        (from dl in db.DiagramLinks 
          join c in db.Connectors on dl.ConnectorId equals c.Id 
          where dl.DiagramId == diagram.Id 
          select new {dl, c})
        .ToArray();
      // Every lookup group has at least one entry, so this keeps the first row for each connector
      // GUID; any further rows with that GUID are duplicates.
      var links = rows
        .ToLookup(p => p.c.GUID)
        .Where(e => e.Count() > 0)
        .Select(e => e.First())
        .ToDictionary(p => p.c.GUID);

      foreach( var link in obj.ToArray() ) {
        IDiagramLink targetLink = null;
        // Links without a connector cannot be matched and are skipped, and in master mode they
        // also add nothing to the kept set below.
        if( link.Connector == null ) continue;
        // The connector does not exists for this link.
        if( !links.ContainsKey(link.Connector.GUID) ) {
          // Lets try and add it to the database.
          var cid = link.Connector.Copy(db, filter, sourceDb, master);
          // A zero id from copying the connector means it was not placed in the target, for
          // example when the filter rejects it, so no link is created.
          if( cid == 0 ) continue;
          targetLink = db.CreateDiagramLink();
          targetLink.DiagramId = diagram.Id;
          targetLink.ConnectorId = link.Connector.Copy(db, filter, sourceDb, master);
          if( targetLink.ConnectorId != null )
            db.DiagramLinks.Add(targetLink);
          link.Copy(targetLink);
        }
        else {
          targetLink = links[link.Connector.GUID].dl;
          link.Copy(targetLink);
        }
      }

      // In master mode the source is authoritative: target rows whose connector GUID no longer
      // appears in the source are deleted, and so are the extra duplicate rows of GUIDs that do
      // appear.
      if( master ) {
        var msrc = 
          (from r in obj where r.Connector != null select r.Connector.GUID)
                .ToLookup(p => p)
                .Where(i => i.Count() > 0)
                .Select(i => i.First())
                .ToDictionary(p => p);
        db.DiagramLinks.RemoveRange(rows.Where(r => !msrc.ContainsKey(r.c.GUID)).Select(r => r.dl));
        db.DiagramLinks.RemoveRange(rows.Where(r => r.dl.Id != links[r.c.GUID].dl.Id && msrc.ContainsKey(r.c.GUID)).Select(r => r.dl));
        return;
      }
      // Outside master mode, only the duplicate rows per connector GUID are removed, and links
      // absent from the source are kept.
      db.DiagramLinks.RemoveRange(rows.Where(d => d.dl.Id != links[d.c.GUID].dl.Id).Select(d => d.dl));
    }

    /// <summary>
    /// Mirrors the diagram overload from the connector's side, keying target links by diagram GUID
    /// instead.
    /// </summary>
    internal static void Copy(this ICollection<IDiagramLink> obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, IConnector connector, ISparx sourceDb, bool master = false) {
      var rows = (from dl in db.DiagramLinks
                   join d in db.Diagrams on dl.DiagramId equals d.Id
                   where dl.ConnectorId == connector.Id
                   select new { dl, d })
                  .ToArray();
      var links = rows
                  .ToLookup(p => p.d.GUID)
                  .Where(r => r.Count() > 0)
                  .Select(r => r.First())
                  .ToDictionary(p => p.d.GUID);

      foreach( var link in obj.ToArray() ) {
        IDiagramLink targetLink = null;
        if( link.Diagram == null ) continue;
        // Have we already added diagram to target database.
        if( !links.ContainsKey(link.Diagram.GUID) ) {
          link.Diagram.Copy(db, filter, sourceDb, master, true);
          // Checks by GUID whether the diagram now exists in the target; an id of 0 means the copy
          // did not produce it, so no link is made.
          var cc = (from d in db.Diagrams where d.GUID == link.Diagram.GUID select d.Id).FirstOrDefault();
          if( cc != 0 ) {
            targetLink = db.CreateDiagramLink();
            targetLink.DiagramId = link.Diagram.Copy(db, filter, sourceDb, master, true);
            targetLink.ConnectorId = connector.Id;
            if( targetLink.DiagramId != null )
              db.DiagramLinks.Add(targetLink);
          }
        }
        else {
          targetLink = links[link.Diagram.GUID].dl;
        }

        // Reached when the diagram could not be placed in the target, which leaves nothing to copy
        // into.
        if( targetLink == null ) continue;
        link.Copy(targetLink);
      }
      
      if( master ) {
        var msrc = 
          (from r in obj where r.Diagram != null select r.Diagram.GUID)
                .ToLookup(p => p)
                .Where(i => i.Count() > 0)
                .Select(i => i.First())
                .ToDictionary(p => p);
        db.DiagramLinks.RemoveRange(rows.Where(r => !msrc.ContainsKey(r.d.GUID)).Select(r => r.dl));
        db.DiagramLinks.RemoveRange(rows.Where(r => r.dl.Id != links[r.d.GUID].dl.Id && msrc.ContainsKey(r.d.GUID)).Select(r => r.dl));
        return;
      }
      db.DiagramLinks.RemoveRange(rows.Where(d => d.dl.Id != links[d.d.GUID].dl.Id).Select(d => d.dl));
    }

    /// <summary>
    /// Loads every source link whose diagram and connector both have entries in the id maps; the
    /// inner joins silently drop links missing from either map.
    /// </summary>
    public static void Load(ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, IdMap[] diagramMap, IdMap[] connectorMap) {
      try {
        using(LoadTimer timer = new LoadTimer("Loading Diagram Links", sourceDb.Repository, db.Repository)) {
          var sourceDiagramLinks = (from r in sourceDb.DiagramLinks.AsNoTracking() where r.ConnectorId != null && r.DiagramId != null orderby new { r.DiagramId, r.ConnectorId } select r).ToArray();
          var newDiagramLinks = new List<IDiagramLink>(sourceDiagramLinks.Length);
          var nLinks =
            from s in sourceDiagramLinks
            join d in diagramMap on s.DiagramId equals d.From
            join c in connectorMap on s.ConnectorId equals c.From
            select new { s, d, c };

          var tLink = from r in db.DiagramLinks where r.ConnectorId != null && r.DiagramId != null orderby new { r.DiagramId, r.ConnectorId } select r;
          // A left join on the mapped ids: a source link on diagram 5 and connector 9, with maps
          // 5→12 and 9→30, pairs with the target link on diagram 12 and connector 30, or with null
          // if there is none.
          var targetDiagramLinks =
              from a in nLinks
              join j in tLink.ToArray()
              on new { A = a.d.To, B = a.c.To }
              equals new { A = j.DiagramId.Value, B = j.ConnectorId.Value }
              into q
              from r in q.DefaultIfEmpty()
              select new { s = a.s, t = r, d = a.d, c = a.c };

          foreach( var link in targetDiagramLinks ) {
            // No target match, so a new link is built with the mapped ids and queued for the
            // single bulk insert.
            if( link.t == null ) {
              timer.New();
              IDiagramLink newLink = db.CreateDiagramLink();
              newLink.ConnectorId = link.c.To;
              newLink.DiagramId = link.d.To;
              link.s.Copy(newLink);
              newDiagramLinks.Add(newLink);
            }
            else {
              timer.Sync();
              link.s.Copy(link.t);
            }
          }
          timer.Msg("Bulk Add");
          db.DiagramLinks.BulkAdd(newDiagramLinks);
          timer.Msg("Save");
          db.SaveChanges();
        }
      }
      catch(Exception ex) {
        Log.Error(ex, "Element");
        throw;
      }
    }
  }
}
