/*
 * Maps t_connectorconstraint rows and exposes them through IConnectorConstraint. A row is keyed by
 * connector id plus constraint text, in that key order. The database generates neither part, so
 * the caller sets both before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_connectorconstraint as the replication code sees it.
    /// </summary>
    public interface IConnectorConstraint
    {
        int ConnectorId { get; set; }
        string Constraint { get; set; }
        string ConstraintType { get; set; }
        string Notes { get; set; }
        IConnector Connector { get; set; }
    }

    /// <summary>
    /// Entity of the table t_connectorconstraint.
    /// </summary>
    [Table("t_connectorconstraint")]
    public partial class ConnectorConstraint : IConnectorConstraint
    {
        [Key, Column("ConnectorID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ConnectorId { get; set; }
        [Key, Column("Constraint", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Constraint { get; set; }
        public string ConstraintType { get; set; }
        public string Notes { get; set; }
        public virtual Connector Connector { get; set; }
        /// <summary>
        /// Setting any IConnector that is not a Connector throws InvalidCastException; null is
        /// stored as null.
        /// </summary>
        IConnector IConnectorConstraint.Connector { get => Connector; set => Connector = (Connector)value; }
    }
}
