/*
 * Maps t_rtfreport, one row per report template keyed by the caller-supplied TemplateID. Most
 * columns are nullable integers. File name, heading, image type, introduction and the four PDATA
 * columns are text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_rtfreport.
    /// </summary>
    [Table("t_rtfreport")]
    public partial class Report
    {
        [Key, Column("TemplateID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        /// <summary>
        /// No relationship is configured for this column in Sparx, so EF treats it as a plain
        /// number rather than a link to a Package.
        /// </summary>
        public int? RootPackage { get; set; }
        public string Filename { get; set; }
        public int? Details { get; set; }
        public int? ProcessChildren { get; set; }
        public int? ShowDiagrams { get; set; }
        public string Heading { get; set; }
        public int? Requirements { get; set; }
        public int? Associations { get; set; }
        public int? Scenarios { get; set; }
        public int? ChildDiagrams { get; set; }
        public int? Attributes { get; set; }
        public int? Methods { get; set; }
        public string ImageType { get; set; }
        public int? Paging { get; set; }
        public string Intro { get; set; }
        public int? Resources { get; set; }
        public int? Constraints { get; set; }
        public int? Tagged { get; set; }
        public int? ShowTag { get; set; }
        public int? ShowAlias { get; set; }
        public string PDATA1 { get; set; }
        public string PDATA2 { get; set; }
        public string PDATA3 { get; set; }
        public string PDATA4 { get; set; }
    }
}
