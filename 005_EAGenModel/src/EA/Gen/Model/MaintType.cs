/*
 * Maps rows of t_mainttypes, each keyed by a string code that the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_mainttypes.
    /// </summary>
    [Table("t_mainttypes")]
    public partial class MaintType
    {
        /// <summary>
        /// The column MaintType is mapped onto MaintTypeCode because a C# member may not have the
        /// same name as its enclosing class.
        /// </summary>
        [Key, Column("MaintType"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string MaintTypeCode { get; set; }
        public string Description { get; set; }
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
    }
}
