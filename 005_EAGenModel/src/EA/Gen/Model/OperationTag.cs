/*
 * Maps a tagged value of an operation in t_operationtag, keyed by a database-generated PropertyID.
 * Its link to the operation is optional, so a tag row can exist with no operation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_operationtag as the replication code sees it.
    /// </summary>
    public interface IOperationTag : IGuid
    {
        int Id { get; set; }
        int? OperationId { get; set; }
        string Property { get; set; }
        string VALUE { get; set; }
        string NOTES { get; set; }
        IOperation Operation { get; set; }
    }

    /// <summary>
    /// Entity of the table t_operationtag.
    /// </summary>
    [Table("t_operationtag")]
    public partial class OperationTag : IOperationTag
    {
        /// <summary>
        /// Seeds Id before saving; the identity column replaces it with the database value on
        /// insert.
        /// </summary>
        public OperationTag()
        {
            Id = TemporaryId.Next();
        }

        [Key, Column("PropertyID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// The column is named ElementID, but Sparx configures this property as the optional
        /// foreign key to Operation.
        /// </summary>
        [Column("ElementID")]
        public int? OperationId { get; set; }
        public string Property { get; set; }
        public string VALUE { get; set; }
        public string NOTES { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public virtual Operation Operation { get; set; }
        IOperation IOperationTag.Operation { get => Operation; set => Operation = (Operation)value; }
    }
}
