/*
 * Maps rows of t_objecttypes. The key is the Object_Type code, which the caller must supply
 * because the database does not generate it. The other columns are nullable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_objecttypes.
    /// </summary>
    [Table("t_objecttypes")]
    public partial class ObjectType
    {
        [Key, Column("Object_Type"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ObjectTypeCode { get; set; }
        public string Description { get; set; }
        public bool? DesignObject { get; set; }
        public int? ImageID { get; set; }
    }
}
