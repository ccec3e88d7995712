/*
 * Maps t_xrefuser for Entity Framework; it shares its columns with XrefSystem, all of them
 * strings, but is a separate entity over its own table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_xrefuser.
    /// </summary>
    [Table("t_xrefuser")]
    public partial class XrefUser
    {
        /// <summary>
        /// Id reads XrefID and must be supplied by the caller.
        /// </summary>
        [Key, Column("XrefID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Visibility { get; set; }
        public string Namespace { get; set; }
        public string Requirement { get; set; }
        public string Constraint { get; set; }
        public string Behavior { get; set; }
        public string Partition { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Client and Supplier hold the two ends as plain strings without navigation properties.
        /// </summary>
        public string Client { get; set; }
        public string Supplier { get; set; }
        public string Link { get; set; }
        /// <summary>
        /// This is the extra column beyond those of Xref.
        /// </summary>
        public string ToolID { get; set; }
    }
}
