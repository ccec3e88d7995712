/*
 * Maps rows of t_method. Each row is identified by the pair of Object_ID and Name, and both key
 * parts are supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_method.
    /// </summary>
    [Table("t_method")]
    public partial class Method
    {
        /// <summary>
        /// Order fixes the sequence of the key parts, Object_ID first and then Name. DbSet.Find
        /// expects its key arguments in this order.
        /// </summary>
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("Name", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Name { get; set; }
        public string Scope { get; set; }
        public string Type { get; set; }
    }
}
