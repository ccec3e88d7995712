/*
 * Upserts stereotypes keyed by GUID rather than by a numeric id. A stored row with an equal GUID
 * receives the source's fields, and a missing one is first added with that GUID. The collection
 * method does this for each item without deleting any.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class StereoType_Data
    {
        internal static void Copy(this StereoType obj, StereoType to)
        {
            if (obj.Description != to.Description) to.Description = obj.Description;
            if (obj.MFEnabled != to.MFEnabled) to.MFEnabled = obj.MFEnabled;
            if (obj.MFPath != to.MFPath) to.MFPath = obj.MFPath;
            if (obj.Style != to.Style) to.Style = obj.Style;
            // For rows matched or created by the method below, the GUIDs already agree, so this
            // assignment is skipped.
            if (obj.GUID != to.GUID) to.GUID = obj.GUID;
            if (obj.VisualType != to.VisualType) to.VisualType = obj.VisualType;
        }

        internal static void Copy(this StereoType obj, ISparx db)
        {
            var item = db.StereoTypes.Where(r => r.GUID == obj.GUID).FirstOrDefault();
            if (item == null)
            {
                item = new StereoType();
                item.GUID = obj.GUID;
                db.StereoTypes.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<StereoType> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
