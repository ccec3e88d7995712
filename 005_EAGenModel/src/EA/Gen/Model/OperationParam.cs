/*
 * Maps one parameter of an operation in t_operationparams, with IOperationParam as the view the
 * replication code uses. The row has no surrogate key. It is identified by its operation's id plus
 * its name, and the caller supplies both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_operationparams as the replication code sees it.
    /// </summary>
    public interface IOperationParam : IGuid
    {
        int OperationId { get; set; }
        string Name { get; set; }
        string Type { get; set; }
        string Default { get; set; }
        string Notes { get; set; }
        int? Pos { get; set; }
        int? Const { get; set; }
        string Style { get; set; }
        string Kind { get; set; }
        string Classifier { get; set; }
        string StyleEx { get; set; }
        IOperation Operation { get; set; }
    }

    /// <summary>
    /// Entity of the table t_operationparams.
    /// </summary>
    [Table("t_operationparams")]
    public partial class OperationParam : IOperationParam
    {
        /// <summary>
        /// First part of the composite key, ordered before Name. It is also the required foreign
        /// key to Operation, so it must match an existing operation when saved. Two parameters with
        /// the same name on one operation would share a key, and one context cannot track both of
        /// them.
        /// </summary>
        [Key, Column("OperationID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int OperationId { get; set; }
        [Key, Column("Name", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Name { get; set; }
        public string Type { get; set; }
        public string Default { get; set; }
        public string Notes { get; set; }
        public int? Pos { get; set; }
        public int? Const { get; set; }
        public string Style { get; set; }
        public string Kind { get; set; }
        public string Classifier { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public string StyleEx { get; set; }
        public virtual Operation Operation { get; set; }
        IOperation IOperationParam.Operation { get => Operation; set => Operation = (Operation)value; }
    }
}
