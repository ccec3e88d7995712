/*
 * Maps a postcondition of an operation in t_operationposts. The key is the pair of OperationID and
 * the condition text, so one operation cannot hold the same postcondition text twice. Unlike most
 * rows here, the interface carries no GUID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_operationposts as the replication code sees it.
    /// </summary>
    public interface IOperationPostCondition
    {
        int OperationId { get; set; }
        string PostCondition { get; set; }
        string Type { get; set; }
        string Notes { get; set; }
        IOperation Operation { get; set; }
    }

    /// <summary>
    /// Entity of the table t_operationposts.
    /// </summary>
    [Table("t_operationposts")]
    public partial class OperationPostCondition : IOperationPostCondition
    {
        [Key, Column("OperationID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int OperationId { get; set; }
        [Key, Column("PostCondition", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string PostCondition { get; set; }
        public string Type { get; set; }
        public string Notes { get; set; }
        public virtual Operation Operation { get; set; }
        /// <summary>
        /// The cast to the concrete Operation means only an Operation instance or null can be
        /// assigned through the interface; anything else throws InvalidCastException.
        /// </summary>
        IOperation IOperationPostCondition.Operation { get => Operation; set => Operation = (Operation)value; }
    }
}
