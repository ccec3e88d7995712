/*
 * Pairs an interface for constraint rows on elements, which the replication code uses, with the
 * Entity Framework class that maps t_objectconstraint. A row is identified by Object_ID,
 * Constraint and ConstraintType together, and the caller sets all three. The interface's Element
 * is forwarded to the class's virtual Element navigation property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectconstraint as the replication code sees it.
    /// </summary>
    public interface IObjectConstraint
    {
        int ElementId { get; set; }
        string Constraint { get; set; }
        string ConstraintType { get; set; }
        double? Weight { get; set; }
        string Notes { get; set; }
        string Status { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectconstraint.
    /// </summary>
    [Table("t_objectconstraint")]
    public partial class ObjectConstraint : IObjectConstraint
    {
        /// <summary>
        /// Three-part key in Order 0 to 2. Two constraints on one element may share a name as long
        /// as their types differ.
        /// </summary>
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("Constraint", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Constraint { get; set; }
        [Key, Column("ConstraintType", Order = 2), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ConstraintType { get; set; }
        public double? Weight { get; set; }
        public string Notes { get; set; }
        public string Status { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Setting through the interface casts the value to Element. Null passes, but any other
        /// IElement implementation throws InvalidCastException.
        /// </summary>
        IElement IObjectConstraint.Element { get => Element; set => Element = (Element)value; }
    }
}
