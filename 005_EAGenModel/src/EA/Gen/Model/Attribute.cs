/*
 * Maps rows of t_attribute onto the Attribute entity through data annotations, and exposes the
 * same row through IAttribute, whose related members use interface types. The constructor gives
 * each new Attribute a key from TemporaryId and empty tag and constraint sets, so children can be
 * added before it is saved. Reads and writes through IAttribute reach the same Element, Tags and
 * Constraints as the class members do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_attribute as the replication code sees it.
    /// </summary>
    public interface IAttribute : IGuid
    {
        int Id { get; set; }
        int ElementId { get; set; }
        string Name { get; set; }
        string Scope { get; set; }
        string Stereotype { get; set; }
        string Containment { get; set; }
        int? IsStatic { get; set; }
        int? IsCollection { get; set; }
        int? IsOrdered { get; set; }
        int? AllowDuplicates { get; set; }
        string LowerBound { get; set; }
        string UpperBound { get; set; }
        string Container { get; set; }
        string Notes { get; set; }
        string Derived { get; set; }
        int? Pos { get; set; }
        string GenOption { get; set; }
        int? Length { get; set; }
        int? Precision { get; set; }
        int? Scale { get; set; }
        int? Const { get; set; }
        string Style { get; set; }
        string Classifier { get; set; }
        string Default { get; set; }
        string Type { get; set; }
        string StyleEx { get; set; }
        /// <summary>
        /// The interface types these as IElement and interface collections, and the class meets
        /// them with explicit members that cast or wrap its own entity-typed members.
        /// </summary>
        IElement Element { get; set; }
        ICollection<IAttributeTag> Tags { get; }
        ICollection<IAttributeConstraint> Constraints { get; }
    }

    /// <summary>
    /// Entity of the table t_attribute.
    /// </summary>
    [Table("t_attribute")]
    public partial class Attribute : IAttribute
    {
        public Attribute()
        {
            // Identity makes the database supply ID on insert, so this value fills Id only before
            // the row is stored.
            Id = TemporaryId.Next();
            // Both collections start as empty sets rather than null, so Tags.Add works on a new
            // attribute.
            Tags = new HashSet<AttributeTag>();
            Constraints = new HashSet<AttributeConstraint>();
        }

        [Key, Column("ID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Object_ID holds the owning element's key, which the code reads as ElementId.
        /// </summary>
        [Column("Object_ID")]
        public int ElementId { get; set; }
        public string Name { get; set; }
        public string Scope { get; set; }
        public string Stereotype { get; set; }
        public string Containment { get; set; }
        public int? IsStatic { get; set; }
        public int? IsCollection { get; set; }
        public int? IsOrdered { get; set; }
        public int? AllowDuplicates { get; set; }
        public string LowerBound { get; set; }
        public string UpperBound { get; set; }
        public string Container { get; set; }
        public string Notes { get; set; }
        public string Derived { get; set; }
        public int? Pos { get; set; }
        public string GenOption { get; set; }
        public int? Length { get; set; }
        public int? Precision { get; set; }
        public int? Scale { get; set; }
        public int? Const { get; set; }
        public string Style { get; set; }
        public string Classifier { get; set; }
        public string Default { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// ea_guid holds the GUID string, apart from the numeric ID key.
        /// </summary>
        [Column("ea_guid")]
        public string GUID { get; set; }
        public string StyleEx { get; set; }
        public virtual Element Element { get; set; }
        public virtual ICollection<AttributeTag> Tags { get; set; }
        public virtual ICollection<AttributeConstraint> Constraints { get; set; }
        /// <summary>
        /// The setter casts to Element, so an IElement of any other type throws
        /// InvalidCastException, while null passes through.
        /// </summary>
        IElement IAttribute.Element { get => Element; set => Element = (Element)value; }
        /// <summary>
        /// Each read builds a new CollectionAdapter from the Tags set as it is at that moment.
        /// </summary>
        ICollection<IAttributeTag> IAttribute.Tags => new CollectionAdapter<IAttributeTag, AttributeTag>(Tags);
        ICollection<IAttributeConstraint> IAttribute.Constraints => new CollectionAdapter<IAttributeConstraint, AttributeConstraint>(Constraints);
    }
}
