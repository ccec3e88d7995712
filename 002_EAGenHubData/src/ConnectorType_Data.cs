/*
 * Mirrors connector type rows into the db store, keyed by ConnectorTypeCode. Each missing code
 * gets a new row that is saved at once, and then Description is copied across.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class ConnectorType_Data
    {
        internal static void Copy(this ConnectorType obj, ConnectorType to)
        {
            if (obj.Description != to.Description) { to.Description = obj.Description; }

        }
        internal static void Copy(this ConnectorType obj, ISparx db)
        {
            var exists = db.ConnectorTypes.Where(r => r.ConnectorTypeCode == obj.ConnectorTypeCode).FirstOrDefault();
            if (exists == null)
            {
                exists = new ConnectorType() { ConnectorTypeCode = obj.ConnectorTypeCode };
                db.ConnectorTypes.Add(exists);
                db.SaveChanges();
            }
            obj.Copy(exists);
        }
        internal static void Copy(this ICollection<ConnectorType> obj, ISparx db)
        {
            // Items are handled one at a time, and stored types absent from the source are not
            // removed. Description changes stay unsaved until the caller saves.
            var list = obj.ToArray();

            foreach (var p in list)
            {
                p.Copy(db);
            }
        }
    }
}
