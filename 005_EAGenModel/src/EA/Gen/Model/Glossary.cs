/*
 * Maps t_glossary, one term with its type and meaning per row. The database does not generate the
 * integer GlossaryID key, so it must be set before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_glossary.
    /// </summary>
    [Table("t_glossary")]
    public partial class Glossary
    {
        [Key, Column("GlossaryID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Term { get; set; }
        public string Type { get; set; }
        public string Meaning { get; set; }
    }
}
