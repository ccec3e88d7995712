/*
 * Maps t_attributeconstraints rows onto AttributeConstraint and exposes each one through
 * IAttributeConstraint, whose Attribute member is typed as the interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_attributeconstraints as the replication code sees it.
    /// </summary>
    public interface IAttributeConstraint
    {
        int AttributeId { get; set; }
        string Constraint { get; set; }
        int? ElementId { get; set; }
        string AttName { get; set; }
        string Type { get; set; }
        string Notes { get; set; }
        IAttribute Attribute { get; set; }
    }

    /// <summary>
    /// Entity of the table t_attributeconstraints.
    /// </summary>
    [Table("t_attributeconstraints")]
    public partial class AttributeConstraint : IAttributeConstraint
    {
        /// <summary>
        /// ID and Constraint form a composite key that the database never generates, so the caller
        /// sets both. A second constraint with the same text on the same attribute gets the same
        /// key.
        /// </summary>
        [Key, Column("ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AttributeId { get; set; }
        [Key, Column("Constraint", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Constraint { get; set; }
        [Column("Object_ID")]
        public int? ElementId { get; set; }
        public string AttName { get; set; }
        public string Type { get; set; }
        public string Notes { get; set; }
        public virtual Attribute Attribute { get; set; }
        /// <summary>
        /// Assigning an IAttribute that is not an Attribute throws InvalidCastException, while null
        /// passes through.
        /// </summary>
        IAttribute IAttributeConstraint.Attribute { get => Attribute; set => Attribute = (Attribute)value; }
    }
}
