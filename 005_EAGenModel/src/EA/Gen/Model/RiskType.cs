/*
 * Maps t_risktypes, keyed by the caller-supplied Risk name. Each risk type has an optional numeric
 * weight and notes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_risktypes.
    /// </summary>
    [Table("t_risktypes")]
    public partial class RiskType
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Risk { get; set; }
        public string Description { get; set; }
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
    }
}
