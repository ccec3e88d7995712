/*
 * Maps t_authors rows onto Author, keyed by the author's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_authors.
    /// </summary>
    [Table("t_authors")]
    public partial class Author
    {
        /// <summary>
        /// Because generation is set to None, the caller must set AuthorName before saving, and two
        /// equal names collide on the key.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string AuthorName { get; set; }
        public string Roles { get; set; }
        public string Notes { get; set; }
    }
}
