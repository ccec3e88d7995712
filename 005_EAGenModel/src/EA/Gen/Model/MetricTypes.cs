/*
 * Maps rows of t_metrictypes, keyed by the Metric string. The caller must set that string, since
 * the database does not generate it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_metrictypes.
    /// </summary>
    [Table("t_metrictypes")]
    public partial class MetricTypes
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Metric { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so a metric type may carry no weight at all.
        /// </summary>
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
    }
}
