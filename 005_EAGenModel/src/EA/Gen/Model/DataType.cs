/*
 * Maps t_datatypes, one row per data type of a product, with its size limits and defaults. The
 * database does not generate the integer key, so a new row needs its Id set explicitly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_datatypes.
    /// </summary>
    [Table("t_datatypes")]
    public partial class DataType
    {
        [Key, Column("DatatypeID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Type { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// A C# member cannot share its enclosing class's name, so the DataType column is mapped
        /// under the name DataTypeCode.
        /// </summary>
        [Column("DataType")]
        public string DataTypeCode { get; set; }
        public int? Size { get; set; }
        public int? MaxLen { get; set; }
        public int? MaxPrec { get; set; }
        public int? MaxScale { get; set; }
        public int? DefaultLen { get; set; }
        public int? DefaultPrec { get; set; }
        public int? DefaultScale { get; set; }
        public int? User { get; set; }
        public string PDATA1 { get; set; }
        public string PDATA2 { get; set; }
        public string PDATA3 { get; set; }
        public string PDATA4 { get; set; }
        public string HasLength { get; set; }
        public string GenericType { get; set; }
    }
}
