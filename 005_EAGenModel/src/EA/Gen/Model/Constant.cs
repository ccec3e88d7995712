/*
 * Maps t_constants as name and value pairs keyed by ConstantName, which the caller supplies since
 * the database does not generate it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_constants.
    /// </summary>
    [Table("t_constants")]
    public partial class Constant
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ConstantName { get; set; }
        public string ConstantValue { get; set; }
    }
}
