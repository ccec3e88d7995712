/*
 * Maps a precondition of an operation in t_operationpres. The key combines OperationID with the
 * condition text, so a given text appears at most once per operation. The interface does not
 * extend IGuid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_operationpres as the replication code sees it.
    /// </summary>
    public interface IOperationPreCondition
    {
        int OperationId { get; set; }
        string PreCondition { get; set; }
        string Type { get; set; }
        string Notes { get; set; }
        IOperation Operation { get; set; }
    }

    /// <summary>
    /// Entity of the table t_operationpres.
    /// </summary>
    [Table("t_operationpres")]
    public partial class OperationPreCondition : IOperationPreCondition
    {
        [Key, Column("OperationID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int OperationId { get; set; }
        [Key, Column("PreCondition", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string PreCondition { get; set; }
        public string Type { get; set; }
        public string Notes { get; set; }
        public virtual Operation Operation { get; set; }
        /// <summary>
        /// Only an Operation or null survives the cast. Any other IOperation implementation raises
        /// InvalidCastException when assigned here.
        /// </summary>
        IOperation IOperationPreCondition.Operation { get => Operation; set => Operation = (Operation)value; }
    }
}
