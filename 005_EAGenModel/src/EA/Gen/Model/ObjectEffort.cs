/*
 * Pairs the replication interface for t_objecteffort rows with the class that maps them. Each row
 * is keyed by its element's Object_ID and the Effort name, and the caller supplies both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objecteffort as the replication code sees it.
    /// </summary>
    public interface IObjectEffort
    {
        int ElementId { get; set; }
        string Effort { get; set; }
        string EffortType { get; set; }
        double? EValue { get; set; }
        string Notes { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objecteffort.
    /// </summary>
    [Table("t_objecteffort")]
    public partial class ObjectEffort : IObjectEffort
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("Effort", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Effort { get; set; }
        /// <summary>
        /// EffortType is not part of the key, so one element cannot hold two efforts with the same
        /// name and different types.
        /// </summary>
        public string EffortType { get; set; }
        public double? EValue { get; set; }
        public string Notes { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: an IElement that is not an Element throws, while null clears the link.
        /// </summary>
        IElement IObjectEffort.Element { get => Element; set => Element = (Element)value; }
    }
}
