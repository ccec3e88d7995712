/*
 * Pairs the replication interface for t_objecttrx rows with the class that maps them. Each row is
 * keyed by Object_ID, TRX and TRXType together, and the caller sets all three.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objecttrx as the replication code sees it.
    /// </summary>
    public interface IObjectTrx
    {
        int ElementId { get; set; }
        string TRX { get; set; }
        string TRXType { get; set; }
        double? Weight { get; set; }
        string Notes { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objecttrx.
    /// </summary>
    [Table("t_objecttrx")]
    public partial class ObjectTrx : IObjectTrx
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("TRX", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string TRX { get; set; }
        /// <summary>
        /// TRXType is in the key, so one element may hold the same TRX value once for each distinct
        /// type.
        /// </summary>
        [Key, Column("TRXType", Order = 2), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string TRXType { get; set; }
        public double? Weight { get; set; }
        public string Notes { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: any other IElement implementation throws InvalidCastException, while null
        /// clears the link.
        /// </summary>
        IElement IObjectTrx.Element { get => Element; set => Element = (Element)value; }
    }
}
