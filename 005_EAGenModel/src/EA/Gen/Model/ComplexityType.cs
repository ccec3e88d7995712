/*
 * Maps t_complexitytypes rows onto ComplexityType, which pairs a complexity name with an optional
 * numeric weight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_complexitytypes.
    /// </summary>
    [Table("t_complexitytypes")]
    public partial class ComplexityType
    {
        /// <summary>
        /// The complexity name itself is the key, and the caller must set it.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Complexity { get; set; }
        public int? NumericWeight { get; set; }
    }
}
