/*
 * Maps t_testtypes for Entity Framework, each test type with a description, an optional numeric
 * weight and notes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_testtypes.
    /// </summary>
    [Table("t_testtypes")]
    public partial class TestType
    {
        /// <summary>
        /// Id reads the TestType column and is supplied by the caller.
        /// </summary>
        [Key, Column("TestType"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string Description { get; set; }
        public double? NumericWeight { get; set; }
        public string Notes { get; set; }
    }
}
