/*
 * Mirrors a connector's constraints from a source model into the db store, matching rows by the
 * connector's id plus the constraint text. The single-item and collection paths both find or
 * create a target row, saving a new row at once, and then pass it to the field copy that sets
 * ConstraintType and Notes. With master set, the collection path also queues removal of target
 * rows whose text is not in the source. Field updates and removals are left unsaved for the
 * caller.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class ConnectorConstraint_Data
    {
        internal static void Copy(this IConnectorConstraint obj, IConnectorConstraint to)
        {
            if (obj.ConstraintType != to.ConstraintType) { to.ConstraintType = obj.ConstraintType; }
            if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }

        }
        internal static void Copy(this IConnectorConstraint obj, ISparx db, IConnector connector)
        {
            var exists = db.ConnectorConstraints.Where(r => r.ConnectorId == connector.Id && r.Constraint == obj.Constraint).FirstOrDefault();
            if (exists == null)
            {
                // A new row is saved at once with the target connector's id and the constraint
                // text, then the remaining fields are filled in by the field copy below.
                exists = db.CreateConnectorConstraint();
                exists.ConstraintType = obj.ConstraintType;
                exists.ConnectorId = connector.Id;
                exists.Constraint = obj.Constraint;
                db.ConnectorConstraints.Add(exists);
                db.SaveChanges();
            }
            obj.Copy(exists);
        }
        internal static void Copy(this ICollection<IConnectorConstraint> obj, ISparx db, IConnector connector, bool master)
        {
            // Stored rows are grouped by text, with null read as empty, and only the first of each
            // group is kept. So two stored rows with text "A" give one entry, and the second row
            // is neither updated nor removed.
            var dict = db.ConnectorConstraints.Where(r => r.ConnectorId == connector.Id).ToLookup(p => p.Constraint ?? "")
            .Select(e => e.First()).ToDictionary(p => p.Constraint ?? "");
            var list = obj.ToArray();

            foreach (var p in list)
            {
                IConnectorConstraint exists;
                if (!dict.ContainsKey(p.Constraint))
                {
                    // Unlike the single-item path, ConstraintType is not set before this save; the
                    // field copy below sets it.
                    exists = db.CreateConnectorConstraint();
                    exists.ConnectorId = connector.Id;
                    exists.Constraint = p.Constraint;
                    db.ConnectorConstraints.Add(exists);
                    db.SaveChanges();
                }
                else
                {
                    exists = dict[p.Constraint];
                }

                p.Copy(exists);
            }
            if (master)
            {
                // Keys are the source texts, so a text repeated in the source makes ToDictionary
                // throw before any removal is queued.
                var startDict = obj.Select(r => r.Constraint).ToDictionary(p => p);
                db.ConnectorConstraints.RemoveRange(dict.Where(r => !startDict.ContainsKey(r.Key)).Select(r => r.Value));

            }

        }
    }
}
