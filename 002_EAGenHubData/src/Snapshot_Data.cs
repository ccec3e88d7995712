/*
 * Upserts snapshots keyed by SnapshotID. The collection method hands each item to the single-item
 * method, which finds or creates the stored row and then copies series, position, name, style,
 * element and content fields onto it. Unlike the other upserts here, creation saves the store at
 * once.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class Snapshot_Data
    {
        internal static void Copy(this Snapshot obj, Snapshot to)
        {
            if (obj.SeriesID != to.SeriesID) to.SeriesID = obj.SeriesID;
            if (obj.Position != to.Position) to.Position = obj.Position;
            if (obj.SnapshotName != to.SnapshotName) to.SnapshotName = obj.SnapshotName;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
            if (obj.Style != to.Style) to.Style = obj.Style;
            if (obj.ElementID != to.ElementID) to.ElementID = obj.ElementID;
            if (obj.ElementType != to.ElementType) to.ElementType = obj.ElementType;
            if (obj.StrContent != to.StrContent) to.StrContent = obj.StrContent;
        }

        internal static void Copy(this Snapshot obj, ISparx db)
        {
            var item = db.Snapshots.Where(r => r.SnapshotID == obj.SnapshotID).FirstOrDefault();
            if (item == null)
            {
                item = new Snapshot();
                item.SnapshotID = obj.SnapshotID;
                db.Snapshots.Add(item);
                // Saves the new row before the fields below are copied, so those values reach the
                // store only with a later save.
                db.SaveChanges();
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<Snapshot> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
