/*
 * Syncs a connector's role constraints into the store, matching rows by connector id plus
 * constraint, end and type instead of by an id. The collection method upserts each source item
 * through the single-item method, then in master mode deletes the connector's stored rows whose
 * triple the source lacks.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class RoleConstraint_Data
    {
        /// <summary>
        /// Only Notes is copied, because the other fields form the match key and are set when a row
        /// is created.
        /// </summary>
        internal static void Copy(this IRoleConstraint obj, IRoleConstraint to)
        {
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }

        internal static void Copy(this IRoleConstraint obj, ISparx db, IConnector connector)
        {
            // Matches on the target connector's id, which a new row takes as well.
            var item = db.RoleConstraints.Where(r => r.ConnectorId == connector.Id && r.Constraint == obj.Constraint && r.ConnectorEnd == obj.ConnectorEnd && r.ConstraintType == obj.ConstraintType).FirstOrDefault();
            if (item == null)
            {
                item = db.CreateRoleConstraint();
                item.ConnectorId = connector.Id;
                item.Constraint = obj.Constraint;
                item.ConnectorEnd = obj.ConnectorEnd;
                item.ConstraintType = obj.ConstraintType;
                db.RoleConstraints.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<IRoleConstraint> obj, ISparx db, IConnector connector, bool master)
        {
            // This is taken before any upsert, so rows created below are never candidates for
            // removal. First keeps one row per triple, so ToDictionary doesn't throw on stored
            // duplicates.
            var existing = db.RoleConstraints.Where(r => r.ConnectorId == connector.Id ).ToLookup(p => new TripleKey<string,string,string>(p.Constraint, p.ConnectorEnd, p.ConstraintType))
                .Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => new TripleKey<string, string, string>(p.Constraint, p.ConnectorEnd, p.ConstraintType));
            foreach (var item in obj.ToArray())
            {
                item.Copy(db,connector);
            }
            if (master)
            {
                // Two source items with the same triple make ToDictionary throw.
                var all = obj.Select(r => new TripleKey<string, string, string>(r.Constraint, r.ConnectorEnd, r.ConstraintType)).ToDictionary(p => p);
                db.RoleConstraints.RemoveRange(existing.Where(r => !all.ContainsKey(r.Key)).Select(r =>r.Value));
            }
        }
    }
}
