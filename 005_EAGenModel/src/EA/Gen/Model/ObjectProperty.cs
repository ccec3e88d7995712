/*
 * Pairs the replication interface for t_objectproperties rows with the class that maps them.
 * Unlike the element child tables keyed by Object_ID, each row here has its own database-generated
 * PropertyID and an ea_guid, so it can be matched by GUID. Object_ID is a nullable plain column
 * outside the key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectproperties as the replication code sees it.
    /// </summary>
    public interface IObjectProperty : IGuid
    {
        int Id { get; set; }
        int? ElementId { get; set; }
        string Property { get; set; }
        string Value { get; set; }
        string Notes { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectproperties.
    /// </summary>
    [Table("t_objectproperties")]
    public partial class ObjectProperty : IObjectProperty
    {
        public ObjectProperty()
        {
            // New rows start with an id from TemporaryId.Next() instead of 0. Because PropertyID
            // is an identity column, Entity Framework takes the real value from the database when
            // the row is inserted.
            Id = TemporaryId.Next();
        }

        [Key, Column("PropertyID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        [Column("Object_ID")]
        public int? ElementId { get; set; }
        public string Property { get; set; }
        public string Value { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// The GUID is not the key, so finding a row by GUID needs a query instead of Find.
        /// </summary>
        [Column("ea_guid")]
        public string GUID { get; set; }
        public virtual Element Element { get; set; }
        IElement IObjectProperty.Element { get => Element; set => Element = (Element)value; }
    }
}
