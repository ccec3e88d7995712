/*
 * Maps t_primitives, one row per data type name. Datatype is the caller-supplied key, and
 * Description is the only other column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_primitives.
    /// </summary>
    [Table("t_primitives")]
    public partial class Primitives
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Datatype { get; set; }
        public string Description { get; set; }
    }
}
