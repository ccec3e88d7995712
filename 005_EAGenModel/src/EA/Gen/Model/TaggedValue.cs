/*
 * Maps rows of t_taggedvalue for Entity Framework, each a tag value with notes, with ElementID
 * kept as a plain string and no navigation property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_taggedvalue.
    /// </summary>
    [Table("t_taggedvalue")]
    public partial class TaggedValue
    {
        /// <summary>
        /// Id reads the PropertyID column, and the caller supplies it.
        /// </summary>
        [Key, Column("PropertyID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string ElementID { get; set; }
        public string BaseClass { get; set; }
        public string TagValue { get; set; }
        public string Notes { get; set; }
    }
}
