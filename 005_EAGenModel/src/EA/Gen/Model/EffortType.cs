/*
 * Maps t_efforttypes, a lookup of effort type codes with description, notes and a nullable numeric
 * weight; the code is the key and must be set by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_efforttypes.
    /// </summary>
    [Table("t_efforttypes")]
    public partial class EffortType
    {
        [Key, Column("EffortType"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string EffortTypeCode { get; set; }
        public string Description { get; set; }
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
    }
}
