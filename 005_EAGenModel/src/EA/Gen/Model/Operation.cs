/*
 * Defines an operation row in two forms. IOperation is the interface the replication code works
 * through, and Operation is the Entity Framework entity mapped to t_operation that implements it.
 * Operation owns four child sets: parameters, tags, preconditions and postconditions. Sparx's
 * model builder wires each set's foreign key to OperationID. The operation points back to its
 * owning Element through Object_ID. The interface returns adapters over the typed collections, so
 * callers see interface types while EF tracks the concrete ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_operation as the replication code sees it.
    /// </summary>
    public interface IOperation : IGuid
    {
        int Id { get; set; }
        int ElementId { get; set; }
        string Name { get; set; }
        string Scope { get; set; }
        string Type { get; set; }
        string ReturnArray { get; set; }
        string Stereotype { get; set; }
        string IsStatic { get; set; }
        string Concurrency { get; set; }
        string Notes { get; set; }
        string Behaviour { get; set; }
        string Abstract { get; set; }
        string GenOption { get; set; }
        string Synchronized { get; set; }
        int? Pos { get; set; }
        int? Const { get; set; }
        string Style { get; set; }
        int? Pure { get; set; }
        string Throws { get; set; }
        string Classifier { get; set; }
        string Code { get; set; }
        int? IsRoot { get; set; }
        int? IsLeaf { get; set; }
        int? IsQuery { get; set; }
        string StateFlags { get; set; }
        string StyleEx { get; set; }
        IElement Element { get; set; }
        ICollection<IOperationParam> Params { get; }
        ICollection<IOperationTag> Tags { get; }
        ICollection<IOperationPostCondition> PostConditions { get; }
        ICollection<IOperationPreCondition> PreConditions { get; }
    }

    /// <summary>
    /// Entity of the table t_operation.
    /// </summary>
    [Table("t_operation")]
    public partial class Operation : IOperation
    {
        /// <summary>
        /// Seeds Id from TemporaryId.Next() so a new operation has a key value before it is saved.
        /// Each child collection starts as an empty set, so children can be added before anything
        /// is loaded or saved. Because Id is an identity column, the database value replaces the
        /// seeded one on insert.
        /// </summary>
        public Operation()
        {
            Id = TemporaryId.Next();
            Params = new HashSet<OperationParam>();
            Tags = new HashSet<OperationTag>();
            PostConditions = new HashSet<OperationPostCondition>();
            PreConditions = new HashSet<OperationPreCondition>();
        }

        /// <summary>
        /// The database assigns OperationID on insert, and EF writes that value back into Id after
        /// SaveChanges. Children attached through the navigations receive the new key through EF's
        /// relationship fix-up.
        /// </summary>
        [Key, Column("OperationID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Holds the owning element's id. Sparx configures it as the required foreign key behind
        /// Element, so it must match an existing element when saved.
        /// </summary>
        [Column("Object_ID")]
        public int ElementId { get; set; }
        public string Name { get; set; }
        public string Scope { get; set; }
        public string Type { get; set; }
        public string ReturnArray { get; set; }
        public string Stereotype { get; set; }
        public string IsStatic { get; set; }
        public string Concurrency { get; set; }
        public string Notes { get; set; }
        public string Behaviour { get; set; }
        public string Abstract { get; set; }
        public string GenOption { get; set; }
        public string Synchronized { get; set; }
        public int? Pos { get; set; }
        public int? Const { get; set; }
        public string Style { get; set; }
        public int? Pure { get; set; }
        public string Throws { get; set; }
        public string Classifier { get; set; }
        public string Code { get; set; }
        public int? IsRoot { get; set; }
        public int? IsLeaf { get; set; }
        public int? IsQuery { get; set; }
        public string StateFlags { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public string StyleEx { get; set; }
        public virtual Element Element { get; set; }
        public virtual ICollection<OperationParam> Params { get; set; }
        public virtual ICollection<OperationTag> Tags { get; set; }
        public virtual ICollection<OperationPostCondition> PostConditions { get; set; }
        public virtual ICollection<OperationPreCondition> PreConditions { get; set; }
        /// <summary>
        /// The setter casts to the concrete Element. Assigning any other IElement implementation
        /// throws InvalidCastException, while null passes the cast and clears the reference.
        /// </summary>
        IElement IOperation.Element { get => Element; set => Element = (Element)value; }
        /// <summary>
        /// Each read builds a new adapter over the same Params collection, so two reads return two
        /// different wrapper objects over one underlying set.
        /// </summary>
        ICollection<IOperationParam> IOperation.Params => new CollectionAdapter<IOperationParam, OperationParam>(Params);
        ICollection<IOperationTag> IOperation.Tags => new CollectionAdapter<IOperationTag, OperationTag>(Tags);
        ICollection<IOperationPostCondition> IOperation.PostConditions => new CollectionAdapter<IOperationPostCondition, OperationPostCondition>(PostConditions);
        ICollection<IOperationPreCondition> IOperation.PreConditions => new CollectionAdapter<IOperationPreCondition, OperationPreCondition>(PreConditions);
    }
}
