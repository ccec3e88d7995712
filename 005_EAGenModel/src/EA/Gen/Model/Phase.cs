/*
 * Maps t_phase, keyed by a string PhaseID that the caller supplies. Start and end dates are
 * nullable, so a phase may lack either bound or both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_phase.
    /// </summary>
    [Table("t_phase")]
    public partial class Phase
    {
        [Key, Column("PhaseID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string PhaseName { get; set; }
        public string PhaseNotes { get; set; }
        public string PhaseStyle { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string PhaseContent { get; set; }
    }
}
