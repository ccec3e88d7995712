/*
 * Maps t_problemtypes, keyed by the caller-supplied ProblemType string exposed as Id. Each type
 * has an optional numeric weight and notes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_problemtypes.
    /// </summary>
    [Table("t_problemtypes")]
    public partial class ProblemType
    {
        [Key, Column("ProblemType"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string Description { get; set; }
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
    }
}
