/*
 * Maps a constraint on one end of a connector in t_roleconstraint, with IRoleConstraint as the
 * replication view. The row has no surrogate key. The connector id, constraint text, end and type
 * together identify it, and the caller supplies all four.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_roleconstraint as the replication code sees it.
    /// </summary>
    public interface IRoleConstraint
    {
        int ConnectorId { get; set; }
        string Constraint { get; set; }
        string ConnectorEnd { get; set; }
        string ConstraintType { get; set; }
        string Notes { get; set; }
        IConnector Connector { get; set; }
    }

    /// <summary>
    /// Entity of the table t_roleconstraint.
    /// </summary>
    [Table("t_roleconstraint")]
    public partial class RoleConstraint : IRoleConstraint
    {
        /// <summary>
        /// Also the required foreign key to Connector. The same constraint text may repeat on one
        /// connector only if its end or its type differs.
        /// </summary>
        [Key, Column("ConnectorID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ConnectorId { get; set; }
        [Key, Column("Constraint", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Constraint { get; set; }
        [Key, Column("ConnectorEnd", Order = 2), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ConnectorEnd { get; set; }
        [Key, Column("ConstraintType", Order = 3), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ConstraintType { get; set; }
        public string Notes { get; set; }
        public virtual Connector Connector { get; set; }
        /// <summary>
        /// Assigning anything but a Connector or null throws InvalidCastException at the cast.
        /// </summary>
        IConnector IRoleConstraint.Connector { get => Connector; set => Connector = (Connector)value; }
    }
}
