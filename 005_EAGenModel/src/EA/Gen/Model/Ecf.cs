/*
 * Maps t_ecf rows, each with a description, notes and nullable double Weight and Value, keyed by a
 * string ECFID that the database does not generate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_ecf.
    /// </summary>
    [Table("t_ecf")]
    public partial class Ecf
    {
        [Key, Column("ECFID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string Description { get; set; }
        public double? Weight { get; set; }
        public double? Value { get; set; }
        public string Notes { get; set; }
    }
}
