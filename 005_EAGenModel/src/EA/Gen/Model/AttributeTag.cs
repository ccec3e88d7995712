/*
 * Maps t_attributetag rows onto AttributeTag, which IAttributeTag exposes with its Attribute typed
 * as the interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_attributetag as the replication code sees it.
    /// </summary>
    public interface IAttributeTag : IGuid
    {
        int Id { get; set; }
        int? AttributeId { get; set; }
        string Property { get; set; }
        string Value { get; set; }
        string Notes { get; set; }
        IAttribute Attribute { get; set; }
    }

    /// <summary>
    /// Entity of the table t_attributetag.
    /// </summary>
    [Table("t_attributetag")]
    public partial class AttributeTag : IAttributeTag
    {
        public AttributeTag()
        {
            // The database supplies PropertyID on insert, so this value fills Id only until then.
            Id = TemporaryId.Next();
        }

        [Key, Column("PropertyID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// The owning attribute's key is read from the column named ElementID and may be null.
        /// </summary>
        [Column("ElementID")]
        public int? AttributeId { get; set; }
        public string Property { get; set; }
        [Column("VALUE")]
        public string Value { get; set; }
        [Column("NOTES")]
        public string Notes { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public virtual Attribute Attribute { get; set; }
        /// <summary>
        /// The setter casts to Attribute, so any other IAttribute type throws InvalidCastException.
        /// </summary>
        IAttribute IAttributeTag.Attribute { get => Attribute; set => Attribute = (Attribute)value; }
    }
}
