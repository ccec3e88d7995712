/*
 * Pairs the replication interface for t_objectrisks rows with the class that maps them. Each row
 * is keyed by its element's Object_ID and the Risk name, and the caller supplies both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectrisks as the replication code sees it.
    /// </summary>
    public interface IObjectRisk
    {
        int ElementId { get; set; }
        string Risk { get; set; }
        string RiskType { get; set; }
        double? EValue { get; set; }
        string Notes { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectrisks.
    /// </summary>
    [Table("t_objectrisks")]
    public partial class ObjectRisk : IObjectRisk
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("Risk", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Risk { get; set; }
        /// <summary>
        /// RiskType is outside the key, so each Risk name occurs only once per element.
        /// </summary>
        public string RiskType { get; set; }
        public double? EValue { get; set; }
        public string Notes { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: only an Element or null is accepted through the interface.
        /// </summary>
        IElement IObjectRisk.Element { get => Element; set => Element = (Element)value; }
    }
}
