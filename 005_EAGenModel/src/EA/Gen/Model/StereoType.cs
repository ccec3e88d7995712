/*
 * Maps rows of t_stereotypes for Entity Framework under a two-column key that the caller must set,
 * because the database generates neither part.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_stereotypes.
    /// </summary>
    [Table("t_stereotypes")]
    public partial class StereoType
    {
        /// <summary>
        /// Key part 0: a stereotype name may repeat across rows only with a different AppliesTo
        /// value.
        /// </summary>
        [Key, Column("Stereotype", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Stereotype { get; set; }
        [Key, Column("AppliesTo", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string AppliesTo { get; set; }
        public string Description { get; set; }
        public int? MFEnabled { get; set; }
        public string MFPath { get; set; }
        public string Style { get; set; }
        /// <summary>
        /// Stored in the column ea_guid.
        /// </summary>
        [Column("ea_guid")]
        public string GUID { get; set; }
        public string VisualType { get; set; }
    }
}
