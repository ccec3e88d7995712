/*
 * Maps t_projectroles, one row per role name, which the caller supplies as the key. Description
 * and notes are free text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_projectroles.
    /// </summary>
    [Table("t_projectroles")]
    public partial class ProjectRole
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Role { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
    }
}
