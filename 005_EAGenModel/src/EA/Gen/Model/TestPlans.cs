/*
 * Maps rows of t_testplans for Entity Framework, each a named, categorized plan with its author,
 * notes and plan text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_testplans.
    /// </summary>
    [Table("t_testplans")]
    public partial class TestPlans
    {
        /// <summary>
        /// Id reads PlanID, and the caller must set it before saving.
        /// </summary>
        [Key, Column("PlanID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string Author { get; set; }
        public string Notes { get; set; }
        public string TestPlan { get; set; }
    }
}
