/*
 * Maps rows of t_lists. ListID is the key and must be set by the caller, since the database does
 * not generate it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_lists.
    /// </summary>
    [Table("t_lists")]
    public partial class List
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ListID { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so a list entry may carry no numeric value.
        /// </summary>
        public int? NVal { get; set; }
        public string Notes { get; set; }
    }
}
