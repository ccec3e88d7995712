/*
 * Maps t_requiretypes, keyed by the caller-supplied Requirement name. Each requirement type has an
 * optional numeric weight and notes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_requiretypes.
    /// </summary>
    [Table("t_requiretypes")]
    public partial class RequireType
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Requirement { get; set; }
        public string Description { get; set; }
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
    }
}
