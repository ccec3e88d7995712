/*
 * Maps t_script, keyed by a caller-supplied integer ScriptID. The Script column is exposed as
 * ScriptCode, since C# does not let a member share its enclosing class's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_script.
    /// </summary>
    [Table("t_script")]
    public partial class Script
    {
        [Key, Column("ScriptID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string ScriptCategory { get; set; }
        public string ScriptName { get; set; }
        public string ScriptAuthor { get; set; }
        public string Notes { get; set; }
        [Column("Script")]
        public string ScriptCode { get; set; }
    }
}
