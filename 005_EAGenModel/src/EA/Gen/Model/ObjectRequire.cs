/*
 * Pairs the replication interface for t_objectrequires rows with the class that maps them. Each
 * requirement has its own ReqID, generated by the database, while Object_ID links it to an element
 * and may be null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectrequires as the replication code sees it.
    /// </summary>
    public interface IObjectRequire
    {
        int Id { get; set; }
        int? ElementId { get; set; }
        string Requirement { get; set; }
        string ReqType { get; set; }
        string Status { get; set; }
        string Notes { get; set; }
        string Stability { get; set; }
        string Difficulty { get; set; }
        string Priority { get; set; }
        DateTime? LastUpdate { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectrequires.
    /// </summary>
    [Table("t_objectrequires")]
    public partial class ObjectRequire : IObjectRequire
    {
        public ObjectRequire()
        {
            // Seeds the key from TemporaryId.Next(). Since ReqID is an identity column,
            // SaveChanges replaces it with the value the database assigns.
            Id = TemporaryId.Next();
        }

        [Key, Column("ReqID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a requirement row can exist with no owning element id.
        /// </summary>
        [Column("Object_ID")]
        public int? ElementId { get; set; }
        public string Requirement { get; set; }
        public string ReqType { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        public string Stability { get; set; }
        public string Difficulty { get; set; }
        public string Priority { get; set; }
        public DateTime? LastUpdate { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: only an Element or null can be assigned through the interface.
        /// </summary>
        IElement IObjectRequire.Element { get => Element; set => Element = (Element)value; }
    }
}
