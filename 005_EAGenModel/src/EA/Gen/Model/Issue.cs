/*
 * Maps rows of t_issues. The IssueID key must be supplied by the caller because the database does
 * not generate it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_issues.
    /// </summary>
    [Table("t_issues")]
    public partial class Issue
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int IssueID { get; set; }
        /// <summary>
        /// The column Issue is mapped onto IssueCode because C# forbids a member that has the same
        /// name as its enclosing class Issue.
        /// </summary>
        [Column("Issue")]
        public string IssueCode { get; set; }
        /// <summary>
        /// Both dates are nullable, so a row may have neither an issue date nor a resolution date.
        /// </summary>
        public DateTime? IssueDate { get; set; }
        public string Owner { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        public string Resolver { get; set; }
        public DateTime? DateResolved { get; set; }
        public string Resolution { get; set; }
        public string Category { get; set; }
        public string Priority { get; set; }
        public string Severity { get; set; }
        public string IssueType { get; set; }
    }
}
