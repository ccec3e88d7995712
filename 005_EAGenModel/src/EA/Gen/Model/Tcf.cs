/*
 * Maps rows of t_tcf for Entity Framework, each a described factor with an optional numeric weight
 * and value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_tcf.
    /// </summary>
    [Table("t_tcf")]
    public partial class Tcf
    {
        /// <summary>
        /// Id reads the TCFID column and is assigned by the caller.
        /// </summary>
        [Key, Column("TCFID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string Description { get; set; }
        public double? Weight { get; set; }
        public double? Value { get; set; }
        public string Notes { get; set; }
    }
}
