/*
 * Maps t_cardinality, a table with a single column, onto Cardinality.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_cardinality.
    /// </summary>
    [Table("t_cardinality")]
    public partial class Cardinality
    {
        /// <summary>
        /// C# forbids a member named like its enclosing type, so the Cardinality column is mapped
        /// onto CardinalityCode.
        /// </summary>
        [Key, Column("Cardinality"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string CardinalityCode { get; set; }
    }
}
