/*
 * Maps t_version for Entity Framework, storing version records for an element with owner, date,
 * branch and the element's content as XML text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_version.
    /// </summary>
    [Table("t_version")]
    public partial class Version
    {
        /// <summary>
        /// Key part 0: together with VersionID it identifies a row, so one element can hold several
        /// versions.
        /// </summary>
        [Key, Column("ElementID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ElementID { get; set; }
        [Key, Column("VersionID", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string VersionID { get; set; }
        public string ElementType { get; set; }
        public string Flags { get; set; }
        public string ExternalFile { get; set; }
        public string Notes { get; set; }
        public string Owner { get; set; }
        /// <summary>
        /// Null when no date is stored.
        /// </summary>
        public DateTime? VersionDate { get; set; }
        public string Branch { get; set; }
        public string ElementXML { get; set; }
    }
}
