/*
 * Pairs the replication interface for t_objectmetrics rows with the class that maps them. Each row
 * is keyed by its element's Object_ID and the Metric name, and the caller supplies both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectmetrics as the replication code sees it.
    /// </summary>
    public interface IObjectMetric
    {
        int ElementId { get; set; }
        string Metric { get; set; }
        string MetricType { get; set; }
        double? EValue { get; set; }
        string Notes { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectmetrics.
    /// </summary>
    [Table("t_objectmetrics")]
    public partial class ObjectMetric : IObjectMetric
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("Metric", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Metric { get; set; }
        /// <summary>
        /// MetricType stays outside the key, so one element holds each Metric name only once,
        /// whatever its type.
        /// </summary>
        public string MetricType { get; set; }
        public double? EValue { get; set; }
        public string Notes { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: a non-Element IElement throws InvalidCastException, while null clears the
        /// link.
        /// </summary>
        IElement IObjectMetric.Element { get => Element; set => Element = (Element)value; }
    }
}
