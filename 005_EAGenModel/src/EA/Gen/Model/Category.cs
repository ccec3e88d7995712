/*
 * Maps t_category rows onto Category, whose integer key the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_category.
    /// </summary>
    [Table("t_category")]
    public partial class Category
    {
        /// <summary>
        /// None stops Entity Framework from treating this integer key as database-generated, so
        /// CategoryID must be set before insert.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int CategoryID { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Notes { get; set; }
    }
}
