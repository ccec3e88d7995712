/*
 * Maps t_trxtypes for Entity Framework, each entry with a description, an optional weight, notes,
 * a TRX value and a style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_trxtypes.
    /// </summary>
    [Table("t_trxtypes")]
    public partial class TrxType
    {
        /// <summary>
        /// Integer key read from TRX_ID; the database does not generate it, so callers set it.
        /// </summary>
        [Key, Column("TRX_ID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Description { get; set; }
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
        public string TRX { get; set; }
        public string Style { get; set; }
    }
}
