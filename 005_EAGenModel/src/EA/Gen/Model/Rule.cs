/*
 * Maps t_rules, keyed by a caller-supplied string RuleID. RuleType and RuleActive are nullable
 * integers, and RuleOCL and RuleXML are free-text columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_rules.
    /// </summary>
    [Table("t_rules")]
    public partial class Rule
    {
        [Key, Column("RuleID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string RuleName { get; set; }
        public int? RuleType { get; set; }
        public int? RuleActive { get; set; }
        public string ErrorMsg { get; set; }
        public string Flags { get; set; }
        public string RuleOCL { get; set; }
        public string RuleXML { get; set; }
        public string Notes { get; set; }
    }
}
