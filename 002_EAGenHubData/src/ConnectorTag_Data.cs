/*
 * Mirrors a connector's tagged values into the db store, matching rows by GUID. Get finds a row by
 * GUID, or creates and saves one bound to the given connector id. The single-item and collection
 * paths then copy Property, Value, Notes and GUID onto that row. With master set, the collection
 * path also queues removal of the connector's stored tags whose GUID is missing from the source.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    internal static class ConnectorTag_Data
    {
        internal static void Copy(this IConnectorTag obj, IConnectorTag to)
        {
            if (obj.Property != to.Property) { to.Property = obj.Property; }
            if (obj.Value != to.Value) { to.Value = obj.Value; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
            if (obj.GUID != to.GUID) { to.GUID = obj.GUID; }

        }
        internal static void Copy(this IConnectorTag obj, ISparx db, IConnector connector)
        {
            var exists = Get(db, obj.GUID, connector.Id);
            obj.Copy(exists);

        }
        internal static void Copy(this ICollection<IConnectorTag> obj, ISparx db, IConnector connector, bool master = false)
        {
            // Only tags already on this connector are preloaded, keyed by GUID, with duplicate
            // GUIDs collapsed to their first row.
            var dict = db.ConnectorTags.Where(r => r.ConnectorId == connector.Id).ToLookup(p => p.GUID)
            .Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => p.GUID);
            var old = obj.ToArray();

            foreach (var p in old)
            {
                IConnectorTag exists;
                if (!dict.ContainsKey(p.GUID))
                {
                    exists = Get(db, p.GUID, connector.Id);
                }
                else
                {
                    exists = dict[p.GUID];
                }

                p.Copy(exists);
            }

            if (master)
            {
                var startDict = obj.Select(r => r.GUID).ToDictionary(p => p);
                db.ConnectorTags.RemoveRange(dict.Where(r => !startDict.ContainsKey(r.Key)).Select(r => r.Value));

            }
        }
        public static IConnectorTag Get(ISparx db, string guid, int connectorId)
        {
            // The search is by GUID alone, so a matching row under another connector is returned.
            // That row keeps its own ConnectorId, which the field copy does not change.
            var exists = db.ConnectorTags.Where(r => r.GUID == guid).FirstOrDefault();
            if (exists == null)
            {
                exists = db.CreateConnectorTag();
                exists.GUID = guid;
                exists.ConnectorId = connectorId;
                db.ConnectorTags.Add(exists);
                db.SaveChanges();
            }
            return exists;
        }
    }
}
