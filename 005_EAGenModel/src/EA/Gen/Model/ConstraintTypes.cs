/*
 * Maps t_constrainttypes, one row per constraint kind with description and notes, keyed by the
 * Constraint string that the caller must set before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_constrainttypes.
    /// </summary>
    [Table("t_constrainttypes")]
    public partial class ConstraintTypes
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Constraint { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
    }
}
