/*
 * Maps t_testclass for Entity Framework as id and description pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_testclass.
    /// </summary>
    [Table("t_testclass")]
    public partial class TestClass
    {
        /// <summary>
        /// Id reads the TestClass column, which is renamed because a member cannot share its
        /// class's name; the database does not generate it.
        /// </summary>
        [Key, Column("TestClass"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
