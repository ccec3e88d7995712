/*
 * Maps t_propertytypes, keyed by the caller-supplied Property name. Each property type has a
 * description and notes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_propertytypes.
    /// </summary>
    [Table("t_propertytypes")]
    public partial class PropertyType
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Property { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
    }
}
